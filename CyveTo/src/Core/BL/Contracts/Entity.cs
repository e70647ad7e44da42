/*
 * Gives each stored entity a string primary key for SQLite.Net mapping; ShouldSerializeId returns
 * true here and subclasses may override it.
 */
using Zaldenia.Core.BL.Contracts;
using SQLite.Net.Attributes;

namespace CyveTo.Core.BL.Contracts
{
    public abstract class Entity : IEntity
    {
        #region Public Properties

        [PrimaryKey]
        public string Id { get; set; }

        #endregion

        #region Public Methods

        public virtual bool ShouldSerializeId()
        {
            return true;
        }

        #endregion
    }
}
