namespace rF2ReplayOffice.Properties
{
    /// <summary>
    /// Strongly typed access to the images and icons of Resources.resx (blank placeholders).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("rF2ReplayOffice.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap add1
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("add1"); }
        }

        internal static global::System.Drawing.Bitmap remove1
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("remove1"); }
        }

        internal static global::System.Drawing.Bitmap cup_best
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("cup_best"); }
        }

        internal static global::System.Drawing.Bitmap cup_all_best
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("cup_all_best"); }
        }

        internal static global::System.Drawing.Bitmap chart
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("chart"); }
        }

        internal static global::System.Drawing.Bitmap save_clips
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("save_clips"); }
        }

        internal static global::System.Drawing.Bitmap tips
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("tips"); }
        }

        internal static global::System.Drawing.Bitmap select
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("select"); }
        }

        internal static global::System.Drawing.Bitmap move
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("move"); }
        }

        internal static global::System.Drawing.Bitmap zoom
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("zoom"); }
        }

        internal static global::System.Drawing.Bitmap fit
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("fit"); }
        }

        internal static global::System.Drawing.Bitmap road
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("road"); }
        }

        internal static global::System.Drawing.Bitmap synchro_start
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("synchro_start"); }
        }

        internal static global::System.Drawing.Bitmap synchro_s1
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("synchro_s1"); }
        }

        internal static global::System.Drawing.Bitmap synchro_s2
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("synchro_s2"); }
        }

        internal static global::System.Drawing.Bitmap synchro_s3
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("synchro_s3"); }
        }

        internal static global::System.Drawing.Bitmap synchro_at
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("synchro_at"); }
        }

        internal static global::System.Drawing.Bitmap play
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("play"); }
        }

        internal static global::System.Drawing.Bitmap playback
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("playback"); }
        }

        internal static global::System.Drawing.Bitmap pause
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("pause"); }
        }

        internal static global::System.Drawing.Bitmap back_begin
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("back_begin"); }
        }

        internal static global::System.Drawing.Bitmap go_end
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("go_end"); }
        }

        internal static global::System.Drawing.Bitmap synchro_point
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("synchro_point"); }
        }

        internal static global::System.Drawing.Icon zoom_cursor
        {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("zoom_cursor"); }
        }

        internal static global::System.Drawing.Icon synchro
        {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("synchro"); }
        }
    }
}
