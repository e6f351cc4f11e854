// Stand-in for the Windows launcher, in the browser's place: it writes the URI that it was asked to
// open to standard output.
using System;
using System.Threading.Tasks;

namespace Windows.System
{
    public static class Launcher
    {
        public static Task<bool> LaunchUriAsync(Uri uri)
        {
            Console.WriteLine(uri.OriginalString);
            return Task.FromResult(true);
        }
    }
}
