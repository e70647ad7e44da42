/*
 * Shows news items read from the news parser after the base load and opens an item's link when it
 * is tapped. A null result from the parser leaves the existing Items unchanged.
 */
using Zaldenia.Core.Controllers;
using CyveTo.Core.BL;
using CyveTo.Core.SAL;
using System;
using CyveTo.Core.ViewModels;
using System.Threading.Tasks;

namespace CyveTo.Core.ViewModels.News
{
    public class ListViewModel : ListViewModel<NewsItem>
    {
        public ListViewModel() : base()
        {
            IsCacheable = false;
        }

        protected async override Task Load()
        {
            try
            {
                // IsLoading stays set for the whole load, and the finally block clears it even
                // when the base load or the parser throws.
                IsLoading = true;

                await base.Load();

                // The parser is called synchronously, so this step blocks until it returns.
                var news = NewsApiParser.Instance.GetNews();

                if (news != null)
                {
                    Items = news.ToObservableCollection();
                }
            }
            finally
            {
                if (IsLoading)
                {
                    IsLoading = false;
                }
            }
        }

        protected override void CreateCommands()
        {
            base.CreateCommands();

            C_ItemTapped = new Commands.Command(DoItemTapped);
        }

        private void DoItemTapped(object obj)
        {
            // Taps on anything other than a NewsItem are ignored.
            if (obj is NewsItem item)
            {
                InteractionController.OpenUrl(this, item.Link, true);
            }
        }
    }
}
