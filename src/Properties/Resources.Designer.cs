namespace QuaveNo.Properties
{
    /// <summary>
    /// The program's images, read from Resources.resx. The art there is blank placeholders.
    /// </summary>
    internal static class Resources
    {
        private static System.Resources.ResourceManager resourceManager;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                {
                    resourceManager = new System.Resources.ResourceManager("QuaveNo.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceManager;
            }
        }

        internal static System.Drawing.Icon hlblue
        {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("hlblue"); }
        }

        internal static System.Drawing.Bitmap back
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("back"); }
        }

        internal static System.Drawing.Bitmap current
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("current"); }
        }

        internal static System.Drawing.Bitmap forward
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("forward"); }
        }
    }
}
