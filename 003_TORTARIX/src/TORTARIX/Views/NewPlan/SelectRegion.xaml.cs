/*
 * Builds the region-selection view. The constructor binds a new SelectRegionViewModel, then, for
 * each region in the repository's region dictionary, makes a wrapped bullet list of its sub-region
 * names and places it on one of three canvases chosen by region code. The dictionary is only
 * assigned in MetadataRepository.Initialize, so that must run before this control is created.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using BelmeLia.TORTARIX.ViewModels;
using TORTARIX.Repository;
using TORTARIX.Models;

namespace TORTARIX.Views.NewPlan
{
    /// <summary>
    /// Interaction logic for SelectRegion.xaml
    /// </summary>
    public partial class SelectRegion : UserControl
    {
        public SelectRegion()
        {
            InitializeComponent();
            this.DataContext = new  SelectRegionViewModel();
            foreach (RegionModel region in MetadataRepository.Instance.RegionDictionary.Values)
            {
               //SubRegion list.
                int count = region.SubRegions.Count;
                var subRegionList = new TextBlock();
                subRegionList.TextWrapping = TextWrapping.Wrap;
                subRegionList.Foreground = new SolidColorBrush(Colors.Black);
                subRegionList.FontWeight = FontWeights.Medium;
                subRegionList.Margin = new Thickness(5,0,0,10);
                subRegionList.VerticalAlignment = VerticalAlignment.Bottom;
                // The width is fixed at 235, and the height is copied below from whichever canvas
                // the grid joins.
                var grid = new Grid();
                grid.Width = 235;                
                grid.VerticalAlignment = VerticalAlignment.Bottom;
                grid.Children.Add(subRegionList);
                
                for (int j = 0; j < count; j++)
                {
                    subRegionList.Inlines.Add("• " + region.SubRegions[j].SubRegionName);
                   // The newline is skipped after the last item, so sub-regions A, B and C give "•
                   // A", a newline, "• B", a newline and "• C", with no trailing blank line. A
                   // region with no sub-regions gets an empty text block.
                   if (j != count - 1)
                    {
                        subRegionList.Inlines.Add(Environment.NewLine);
                    }                  
                }
                switch (region.RegionCode)
                {
                    case "REG_1":
                         grid.Height = this.Region1Canvas.Height;                       
                         this.Region1Canvas.Children.Add(grid);
                        break;
                    case "REG_2":
                         grid.Height = this.Region2Canvas.Height;                       
                         this.Region2Canvas.Children.Add(grid);
                        break;
                    case "REG_3":
                        grid.Height = this.Region3Canvas.Height;                       
                        this.Region3Canvas.Children.Add(grid);
                        break;
                    // Any other region code has no canvas, so its list is built but never shown.
                    default:
                        break;
                }
            }
        }
    }
}
