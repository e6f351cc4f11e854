namespace Facebook.Client
{
    /// <summary>
    /// The start that the XAML compiler generates on Windows.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Windows.UI.Xaml.Application.Start((p) => new App());
        }
    }
}
