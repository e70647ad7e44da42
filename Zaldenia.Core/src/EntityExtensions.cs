using Zaldenia.Core.BL.Contracts;

namespace Zaldenia.Core
{
    public static class EntityExtensions
    {
        /// <summary>
        /// Inserts the entity, or replaces the stored row with the same primary key.
        /// </summary>
        public static void Save(this IEntity entity)
        {
            Modules.Database.SaveItem(entity);
        }
    }
}
