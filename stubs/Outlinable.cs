// Stand-in for the EPOOutline package's Outlinable (an outline effect): it keeps its colour and enabled state,
// nothing is drawn.
namespace EPOOutline
{
    public class OutlineParameters
    {
        public UnityEngine.Color Color = UnityEngine.Color.black;
        public bool Enabled = true;
    }

    public class Outlinable : UnityEngine.MonoBehaviour
    {
        public OutlineParameters OutlineParameters = new OutlineParameters();
    }
}
