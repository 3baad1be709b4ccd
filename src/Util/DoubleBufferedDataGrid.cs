/*
 * A DataGridView that draws through an off-screen buffer to reduce flicker.
 */
using System.Windows.Forms;

namespace rF2ReplayOffice.Util
{
    public class DoubleBufferedDataGrid : DataGridView
    {
        public DoubleBufferedDataGrid()
        {
            DoubleBuffered = true;
        }
    }
}
