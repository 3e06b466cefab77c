// Stand-in for UnityEngine.LayerMask (Unity 4): the project's layer names
// (Unity's built-in layers, then the game's own layers from 8 up).
namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] s_Names = new string[32];

        static LayerMask()
        {
            s_Names[0] = "Default";
            s_Names[1] = "TransparentFX";
            s_Names[2] = "Ignore Raycast";
            s_Names[4] = "Water";
            s_Names[5] = "UI";
            s_Names[8] = "UserCarColl";
            s_Names[9] = "UserCarPick";
            s_Names[10] = "UserCarThrill";
            s_Names[11] = "NpcCar";
            s_Names[12] = "Bullet";
        }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < s_Names.Length; i++)
                if (s_Names[i] != null && s_Names[i] == layerName) return i;
            return -1;
        }
    }
}
