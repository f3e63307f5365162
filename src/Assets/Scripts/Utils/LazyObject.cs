/*
 * Loads a resource from a path on first access and keeps it until Destroy clears it. Every read,
 * load and reset takes one private lock, so concurrent callers trigger a single load.
 */
using UnityEngine;

namespace Assets.Scripts.Utils
{

    /// <summary>
    /// Объект ленивой загрузки.
    /// Допускается синхронный доступ к объекту из разных потоков, вне зависимости от потока, в котором была вызвана инициализация.
    /// </summary>
    public class LazyObject<T> where T: Object
    {
        private readonly string path;
        /// <summary>
        /// Set even when the load yields null, so a missing or mistyped resource is not retried
        /// until Destroy resets it.
        /// </summary>
        private bool isLoaded;
        private T value;
        private readonly object loadSynkObject = new object();

        public LazyObject(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// Возвращает объект
        /// </summary>
        public T Value
        {
            get
            {
                lock (loadSynkObject)
                {
                    // LoadObject takes the same lock again. C# locks are reentrant for the owning
                    // thread, so this nested acquisition does not block.
                    if (!isLoaded)
                        LoadObject();
                    return value;
                }
            }
        }

        public void Destroy()
        {
            lock (loadSynkObject)
            {
                value = null;
                isLoaded = false;
            }
        }

        private void LoadObject()
        {
            lock (loadSynkObject)
            {
                // The as cast turns an asset of another type into null instead of throwing.
                value = Resources.Load(path) as T;
                isLoaded = true;
            }
        }
    }

}
