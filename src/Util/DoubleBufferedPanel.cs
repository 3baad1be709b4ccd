/*
 * A Panel with double buffering switched on, so painting it flickers less.
 */
using System.Windows.Forms;

namespace rF2ReplayOffice.Util
{
    public class DoubleBufferedPanel : Panel
    {
        public DoubleBufferedPanel()
        {
            DoubleBuffered = true;
        }
    }
}
