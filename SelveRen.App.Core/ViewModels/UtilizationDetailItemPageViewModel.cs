/*
 * Turns the utilization counter passed under the utilizationItem navigation key into six labeled
 * rows for the detail page to bind. Each row holds a title, one of the counter's values and an
 * icon name. Without that key the rows stay null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using SelveRen.App.Abstractions.Configuration;
using SelveRen.App.Core.Util;
using SelveRen.App.Core.Extensions;
using SelveRen.App.Models;
using SelveRen.App.Models.Service;
using Prism.Navigation;
using Prism.Services;

namespace SelveRen.App.Core.ViewModels
{
    public class UtilizationDetailItemPageViewModel : ViewModelBase
    {

        private ObservableCollection<UtilizationDetailItem> _utilizationItems;
        private readonly IConfiguration _configuration;

        public UtilizationDetailItemPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IConfiguration configuration) : base(navigationService, pageDialogService)
        {
            Title = "Utilization Detail";
            _configuration = configuration;
        }

        public ObservableCollection<UtilizationDetailItem> UtilizationItems
        {
            get { return _utilizationItems; }
            set { SetProperty(ref _utilizationItems, value); }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters.ContainsKey("utilizationItem"))
            {
                // Initialize awaits nothing, so it completes synchronously and the rows are set
                // before this method returns.
                Initialize(parameters.GetValue<UtilizationCounter>("utilizationItem"));
            }
        }

        private async Task Initialize(UtilizationCounter utilizationItem)
        {
            // A new collection is assigned each time, raising the property change that rebinds the
            // list.
            UtilizationItems = CreateUtilizationItems(utilizationItem, _configuration);
        }

        /// <summary>
        /// Create utilization items.
        /// </summary>
        /// <returns>The utilization items.</returns>
        private static ObservableCollection<UtilizationDetailItem> CreateUtilizationItems(UtilizationCounter utilizationItem, IConfiguration configuration)
        {
            // Rows appear in this order: service type, period, next available date, units used,
            // unit value, units available. Each value is taken directly from the counter's
            // matching property.
            var items = new List<UtilizationDetailItem>
            {
                new UtilizationDetailItem { Title = "Service Type", Value = utilizationItem.LiabilityTypeDescription, Icon = "fal-copy" },
                new UtilizationDetailItem { Title = "Period", Value = utilizationItem.Period, Icon="fal-arrows-alt-h" },
                new UtilizationDetailItem { Title = "Next Available Date", Value = utilizationItem.DateUnitsAvailable, Icon="fal-calendar-check" },
                new UtilizationDetailItem { Title = "Unit Used", Value = utilizationItem.UnitsUsed, Icon="fal-dot-circle" },
                new UtilizationDetailItem { Title = "Unit Value", Value = utilizationItem.UnitValue, Icon="fal-draw-circle" },
                new UtilizationDetailItem { Title = "Unit Available", Value = utilizationItem.UnitsAvailable, Icon="fal-check-circle" },
            };

            // The list's items are copied into the observable collection that UtilizationItems
            // exposes.
            return new ObservableCollection<UtilizationDetailItem>(items);
        }
    }
}
