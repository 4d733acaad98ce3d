// Stand-in for AlpacaSound's RetroPixel camera effect, used to run the game's scripts off the engine:
// the resolution it would pixelate the picture to is kept; nothing is drawn.
using UnityEngine;

namespace AlpacaSound
{
    public class RetroPixel : MonoBehaviour
    {
        public int horizontalResolution = 160;
        public int verticalResolution = 200;
    }
}
