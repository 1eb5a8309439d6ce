/*
 * Parses an "x,y,z" string into a Vector3 with the invariant culture, so "1.5,0,2" reads the same
 * whatever the device's locale.
 */
using UnityEngine;

namespace BralaVio.FightCorpse.Utils
{
    public class VectorUtils
    {
        /// <summary>
        /// "x,y,z" 转为 Vector3
        /// </summary>
        public static Vector3 String2Vet3(string str)
        {
            string[] arr = str.Split(',');
            return new Vector3(float.Parse(arr[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(arr[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(arr[2], System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
