// Stand-in for Unity 4's UnityEngine API (not the engine): AndroidJavaObject, AndroidJavaClass.
// This is not Android: every use throws.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected AndroidJavaObject() { }

        public AndroidJavaObject(string className, params object[] args)
        {
            throw NotAndroid();
        }

        protected static System.PlatformNotSupportedException NotAndroid()
        {
            return new System.PlatformNotSupportedException("not Android");
        }

        public void Call(string methodName, params object[] args) { throw NotAndroid(); }
        public T Call<T>(string methodName, params object[] args) { throw NotAndroid(); }
        public void CallStatic(string methodName, params object[] args) { throw NotAndroid(); }
        public T CallStatic<T>(string methodName, params object[] args) { throw NotAndroid(); }
        public T Get<T>(string fieldName) { throw NotAndroid(); }
        public T GetStatic<T>(string fieldName) { throw NotAndroid(); }
        /// <summary>
        /// Dispose throws too, where Unity's releases the Java object.
        /// </summary>
        public void Dispose() { throw NotAndroid(); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            throw NotAndroid();
        }
    }
}
