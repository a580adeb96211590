using System;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace SelvaTor
{
    /// <summary>
    /// Copies through a BinaryFormatter round trip, so every object reachable from obj must be
    /// serializable, not just T; Serialize throws otherwise.
    /// </summary>
    public class DeepCopy
    {
        /// <summary>
        /// This method make deep copy of obj. Changing obj or it's children
        /// has no infect on deep copy object and vice versa.
        /// </summary>
        /// <typeparam name="T">Type of object</typeparam>
        /// <param name="obj">Any object which is going to copy</param>
        /// <returns>Newly created object which is exact copy of obj</returns>
        public static T ObjectDeepCopy<T>(T obj) 
        {
            // Checked before the null test, so a non-serializable T fails even when obj is null.
            if (!typeof(T).IsSerializable)
            {
                throw new Exception("The source object must be serializable");
            }

            if (Object.ReferenceEquals(obj, null))
            {
                throw new Exception("The source object must not be null");
            }
        
            T result = default(T);
            using (MemoryStream memStream = new MemoryStream())
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                binaryFormatter.Serialize(memStream, obj);
                // Serialize leaves the stream at its end, so it must be rewound before reading
                // back.
                memStream.Seek(0, SeekOrigin.Begin);
                result = (T)binaryFormatter.Deserialize(memStream);
                memStream.Close();
            }

            return result;
        }
        
    }
}
