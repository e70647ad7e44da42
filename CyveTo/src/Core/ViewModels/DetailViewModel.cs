/*
 * Generic detail view model that holds one entity of type T, taken from the navigation parameter.
 */
using Zaldenia.Core.Controllers;
using Zaldenia.Core.ViewModels.Contracts;
using Zaldenia.Core;
using Zaldenia.Core.Attributes;
using CyveTo.Core.BL.Contracts;
using Zaldenia.Core.Commands;
using CyveTo.Core.Commands;

namespace CyveTo.Core.ViewModels
{
    public class DetailViewModel<T> : AppViewModel, IDetailViewModel<T> where T : Entity, new()
    {
        public bool HasCurrentItem => CurrentItem != null;

        public T CurrentItem { get; set; }

        protected override void SetParameter( object Parameter )
        {
            // Any other parameter, null included, yields a fresh new T, so HasCurrentItem is true
            // after SetParameter.
            if(Parameter is T)
            {
                CurrentItem = Parameter as T;
            }
            else
            {
                CurrentItem = new T();
            }
        }
        
        #region Translations

        public string T_NoData { get; private set; }

        #endregion
    }

}
