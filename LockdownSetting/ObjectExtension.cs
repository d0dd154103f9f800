/*
 * Makes a deep copy by round-tripping an object through DataContractSerializer in memory. T must
 * be serializable by that serializer, and any failure returns default(T), which is null for
 * reference types.
 */
using System;
using System.Runtime.Serialization;

namespace LockdownSetting
{
    public static class ObjectExtension
    {
        /// <summary>
        /// 独自オブジェクトのディープコピー
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static T DeepCopy<T>(this T source)
        {
            try
            {
                using (var memoryStream = new System.IO.MemoryStream())
                {
                    var serializer = new DataContractSerializer(typeof(T));
                    serializer.WriteObject(memoryStream, source);
                    // The stream is rewound so that ReadObject starts at the beginning of the
                    // written data.
                    memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
                    return (T)serializer.ReadObject(memoryStream);
                }
            }
            catch(Exception err)
            {
            }
            return default(T);
        }
    }
}
