using System;
using UnityEngine;

namespace Rentemex
{
    /// <summary>
    /// JsonUtility reads no top-level array, so the data file's array is wrapped in an object
    /// first.
    /// </summary>
    public class JsonHelper
    {
        public static T[] FromJson<T>(string json)
        {
            Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>("{\"Items\":" + json + "}");
            return wrapper.Items;
        }

        [Serializable]
        private class Wrapper<T>
        {
            public T[] Items;
        }
    }
}
