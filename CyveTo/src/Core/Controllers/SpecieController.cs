using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zaldenia.Core;
using CyveTo.Core.BL;
using CyveTo.Core.BL.Images;
using CyveTo.Core.SAL;
using PCLStorage;

namespace CyveTo.Core.Controllers
{
    public class SpecieController : BaseImageCacheController<Specie, SpecieImage>
    {
        public static readonly SpecieController Instance = new SpecieController();

        /// <summary>
        /// Downloads every page of species and replaces the cached list with them; a failed page
        /// keeps the cached list as it was.
        /// </summary>
        public async Task Fetch()
        {
            const int pageSize = 30;
            var species = new List<Specie>();
            for (var page = 1; ; page++)
            {
                var response = await SpecieApiParser.Instance.Get(page, pageSize);
                if (response?.List == null)
                    return;

                species.AddRange(response.List);
                if (page * pageSize >= response.Total || !response.List.Any())
                    break;
            }

            Modules.DataCache.SaveItems(species, true);
        }

        protected override IFolder GetFolder()
        {
            return FileController.Instance.SpecieFolder;
        }

        /// <summary>
        /// Species images come in one size.
        /// </summary>
        protected override Task<byte[]> GetBytes(Specie entity, int? size = null)
        {
            return SpecieApiParser.Instance.GetImage(entity);
        }
    }
}
