/*
 * Lazily creates one shared T per closed generic type and hands it out through GetInstance.
 */
using System;
namespace Groundwork.Core
{
    public sealed class Singleton<T> where T : class, new()
    {
        private static object syncRoot = new Object();

        private static volatile T instance;

        private Singleton()
        {
        }

        public static T GetInstance
        {
            get
            {
                // Double-checked: the volatile field lets later reads skip the lock, and the inner
                // check stops racing threads from both constructing T.
                if (null == instance)
                {
                    lock (syncRoot)
                    {
                        if (null == instance)
                        {
                            instance = new T();
                        }
                    }
                }

                return instance;
            }
        }
    }
}
