using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Utils
{
    public class LazyObjects<T> where T : UnityEngine.Object
    {
        private readonly Dictionary<string, LazyObject<T>> objects;

        public LazyObjects(params string[] texturePaths)
	    {   
            objects = new Dictionary<string, LazyObject<T>>(texturePaths.Length);
            foreach (var path in texturePaths)
            {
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

            Resources.UnloadUnusedAssets();
            GC.Collect();
        }

        private T GetValue(string key)
        {
            T texture = null;
            lock (objects)
            {
                LazyObject<T> experessObject;
                if (objects.TryGetValue(key, out experessObject))
                {
                    texture = experessObject.Value;
                }
            }
            return texture;
        }
    }
}
