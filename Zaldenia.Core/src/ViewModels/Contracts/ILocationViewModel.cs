using System.Threading.Tasks;
using Zaldenia.Core.BL;

namespace Zaldenia.Core.ViewModels.Contracts
{
    /// <summary>
    /// A view model that GpsController sends each position fix to.
    /// </summary>
    public interface ILocationViewModel
    {
        Task UpdateLocation(Location location);
    }
}
