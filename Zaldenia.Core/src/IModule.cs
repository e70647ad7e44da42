using System.Reflection;
using System.Threading.Tasks;

namespace Zaldenia.Core
{
    /// <summary>
    /// A framework module, created and loaded by Modules.Load.
    /// </summary>
    public interface IModule
    {
        Task<bool> TryLoad(Assembly coreAssembly);
        Task<bool> TryUnload();
    }
}
