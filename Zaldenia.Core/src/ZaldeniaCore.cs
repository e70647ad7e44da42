using System.Reflection;
using System.Threading.Tasks;
using Zaldenia.Core.DL;

namespace Zaldenia.Core
{
    /// <summary>
    /// The core module: loads the data cache and writes the framework's debug lines to
    /// Common.Debug.
    /// </summary>
    public class ZaldeniaCore : IModule, IDebugModule
    {
        async Task<bool> IModule.TryLoad(Assembly coreAssembly)
        {
            return await Modules.Load(coreAssembly, new[] { typeof(EntityCache) });
        }

        async Task<bool> IModule.TryUnload()
        {
            return true;
        }

        public void WriteLine(DebugEntity entity)
        {
            Common.Debug.WriteLine($"{entity.Date:HH:mm:ss.fff} {entity.Text}");
        }
    }
}
