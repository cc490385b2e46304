/*
 * Maps a licensed speed in ppm to an engine productivity level, where 200 gives 1 and 300 gives 2.
 */
using System;
using System.Collections.Generic;

namespace Ixvera.Dvcprx.Dmms.EngineProductivity
{
    public class Convert
    {
        public static Dictionary<int, int> SpeedToProductivity = new Dictionary<int, int> { { 200, 1 }, { 300, 2 } };
    }
}
