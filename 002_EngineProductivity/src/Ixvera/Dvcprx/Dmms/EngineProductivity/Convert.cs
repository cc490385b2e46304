/*
 * Holds a fixed table mapping licensed duplex speed to an engine productivity value.
 */
using System;
using System.Collections.Generic;

namespace Ixvera.Dvcprx.Dmms.EngineProductivity {
    public class Convert {
        /// <summary>
        /// Keys must match exactly, so a speed between entries, such as 200, finds nothing.
        /// </summary>
        public static Dictionary<int, int> SpeedToProductivity = new Dictionary<int, int> {
            { 0, 0 },
            { 171, 3 },
            { 182, 5 },
            { 203, 1 },
            { 221, 6 },
            { 254, 2 },
            { 272, 11 },
            { 313, 10 },
            { 328, 20 }
        };
    }
}
