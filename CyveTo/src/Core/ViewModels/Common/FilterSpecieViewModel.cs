/*
 * Lets the user pick a species for a filter: the section item passed in preselects a species, and
 * a tapped species is written back to that item before navigating back. SetParameter here does not
 * call the base implementation.
 */
using CyveTo.Core.BL;
using CyveTo.Core.BL.Sections;
using CyveTo.Core.Commands;
using CyveTo.Core.ViewModels.Helpers;
using System;

namespace CyveTo.Core.ViewModels.Common
{
    public class FilterSpecieViewModel : SpecieListViewModel
    {
        FilterSpeciesSectionItem SectionItem { get; set; }

        protected override void SetParameter(object Parameter)
        {
            // Only a FilterSpeciesSectionItem is accepted; it is kept so the tap handler can write
            // the choice back to it.
            if (Parameter is FilterSpeciesSectionItem item)
            {
                SectionItem = item;
                SelectedSpecie = SectionItem.SelectedSpecie;
            }
            else
            {
                throw new NotSupportedException("Parameter is not a SectionItem");
            }
        }

        protected override void CreateCommands()
        {
            base.CreateCommands();

            C_ItemTapped = new Commands.Command(DoItemTapped);
        }

        void DoItemTapped(object obj)
        {
            // Taps on anything other than a Specie are ignored.
            if (!(obj is Specie specie))
                return;

            // The species is stored before Value is set to true and before leaving the screen.
            SectionItem.SelectedSpecie = specie;
            SectionItem.Value = true;
            GoBack();
        }
    }
}
