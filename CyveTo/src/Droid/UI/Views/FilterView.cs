/*
 * Full-screen white list of filter rows, one FilterViewHolder per section item taken from the view
 * model.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.Lists.Adapters;
using Zaldenia.Android.UI;
using CyveTo.Core.ViewModels.Common;
using CyveTo.Droid.UI.Elements;
using CyveTo.Droid.UI.ViewHolder.Sections;
using static Zaldenia.Android.CoreElements.Common.Extensions;
using static Zaldenia.Android.UI.ViewBuilder;

namespace CyveTo.Droid.UI.Views
{
    
    public class FilterView : LinearLayout
    {
        
        private Context _context;
        private MainViewModel _viewModel;

        private AppRecyclerView _list;
        
        private GenericRecyclerViewAdapter<Core.BL.Sections.SectionItem, FilterViewHolder> _adapter;
        
        public FilterView(Context context, MainViewModel viewModel) : base(context)
        {
            // Set before Init, which reads the view model's sections to fill the adapter.
            _viewModel = viewModel;
            Init(context);
        }

        private void Init(Context context)
        {
            _context = context;
            
            LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
            
            Orientation = Orientation.Vertical;
            SetBackgroundColor(Color.White);
            
            _list = _context.CreateView<AppRecyclerView>(Match, Match);
            AddView(_list);
            
            // The items are read once, when the view is built, so the adapter holds whatever
            // GetAllItems returns at that moment. The factory builds each row holder from the
            // argument the adapter passes in.
            _adapter = new GenericRecyclerViewAdapter<Core.BL.Sections.SectionItem, FilterViewHolder>(_viewModel.Sections.GetAllItems(),
                x => new FilterViewHolder(x));
            _list.SetAdapter(_adapter);
        }
        
    }
    
}
