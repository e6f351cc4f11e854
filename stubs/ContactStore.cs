// Stand-in for the Windows Phone contact store: the app's store is the folder Contacts/ under the
// current folder.
using System.IO;
using System.Threading.Tasks;

namespace Windows.Phone.PersonalInformation
{
    public sealed class ContactStore
    {
        private readonly string _path;

        private ContactStore(string path)
        {
            _path = path;
        }

        public static Task<ContactStore> CreateOrOpenAsync()
        {
            return Task.FromResult(new ContactStore(Directory.CreateDirectory("Contacts").FullName));
        }

        public Task DeleteAsync()
        {
            Directory.Delete(_path, true);
            return Task.CompletedTask;
        }
    }
}
