/*
 * Keeps a fixed set of lazy resources keyed by path, returns them by key, and can drop them all.
 * The dictionary is built once and also serves as the lock.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Utils
{
    public class LazyObjects<T> where T : UnityEngine.Object
    {
        private readonly Dictionary<string, LazyObject<T>> objects;

        public LazyObjects(params string[] paths)
	    {   
            objects = new Dictionary<string, LazyObject<T>>(paths.Length);
            foreach (var path in paths)
            {
                // Add throws on a repeated path, so the constructor fails if the same path is
                // passed twice.
                objects.Add(path, new LazyObject<T>(path));
            }
	    }

        public T this[string key]
        {
            get
            {
                return GetValue(key);
            }
        }

        public void Clear()
        {
            lock (objects)
            {
                foreach (var item in objects)
                {
                    item.Value.Destroy();
                }
            }

            // Called after every entry has dropped its reference, so those assets can be freed.
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }

        private T GetValue(string key)
        {
            // Stays null when the key is not one of the constructor paths.
            T value = null;
            lock (objects)
            {
                LazyObject<T> lazyObject;
                if (objects.TryGetValue(key, out lazyObject))
                {
                    value = lazyObject.Value;
                }
            }
            return value;
        }
    }
}
