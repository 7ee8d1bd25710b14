/*
 * Holds one shared static list of eleven ascending image sizes, from 128 to 4096.
 */
using System.Collections.Generic;

namespace zentero.data
{
    public class PredefinedSizes
    {
        public static List<int> preDefinedImgSizes = new List<int>(new int[] { 128, 256, 512, 768, 896, 1024, 1280, 1536, 2048, 3072, 4096 });

        public PredefinedSizes()
        {
        }
    }
}
