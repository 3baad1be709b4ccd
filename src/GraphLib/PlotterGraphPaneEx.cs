namespace GraphLib
{
    /// <summary>
    /// Holds the layout choice of a PlotterDisplayEx.
    /// </summary>
    public static class PlotterGraphPaneEx
    {
        public enum LayoutMode
        {
            /// <summary>All active sources drawn over each other in one pane, with one Y range.</summary>
            NORMAL,
            /// <summary>Each active source in its own horizontal band, with its own Y range.</summary>
            STACKED
        }
    }
}
