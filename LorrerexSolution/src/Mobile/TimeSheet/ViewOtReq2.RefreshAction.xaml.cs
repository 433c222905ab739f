/*
 * Sets up the overtime request list page. The constructor passes the navigation object to the
 * OtReqContentPage base, then calls setup. setup loads the XAML, ties the list's pull-to-refresh
 * to RefreshAction, and sets the left margin of the two count labels to 8.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using System.Linq;
using System.ComponentModel;
using Newtonsoft.Json;
using Xamarin.Forms.Xaml;
using Lorrerex.Solution.Mobile.App.Common;
using Lorrerex.Solution.Mobile.App.Common.Constants;
using Lorrerex.Solution.Mobile.App.Common.InterfaceHelper;
using Lorrerex.Solution.Mobile.App.Common.Resource;
using Lorrerex.Solution.Mobile.App.CustomRenderer;
using Lorrerex.Solution.Mobile.App.DataObject;
using Lorrerex.Solution.Mobile.App.Dialog;
using Lorrerex.Solution.Mobile.App.Viewmodel;
using Lorrerex.Solution.Mobile.TimeSheet.Converter;
using Lorrerex.Solution.Mobile.TimeSheet.DataObject;
using Lorrerex.Solution.Mobile.TimeSheet.DataObject.DBModel;
using Lorrerex.Solution.Mobile.TimeSheet.DataObject.Report;
using Lorrerex.Solution.Mobile.TimeSheet.Resource;
using Lorrerex.Solution.Mobile.TimeSheet.ServiceAgent;
using Lorrerex.Solution.Mobile.TimeSheet.ViewModel;

namespace Lorrerex.Solution.Mobile.TimeSheet
{
  [XamlCompilation ( XamlCompilationOptions.Compile )]
  public partial class ViewOtReq2 : OtReqContentPage, INotifyPropertyChanged
  {
    #region ---------------------------Private Field-----------------------------
    #endregion


    #region  ---------------------Constructor and Destructor------------------------
    /// <summary>
    /// Builds the page on top of the base class's navigation handling, which the base constructor
    /// sets up before setup runs.
    /// </summary>
    public ViewOtReq2 (
     INavigation navigation )
     : base ( navigation )
    {
      // Kept separate from the constructor, so all view wiring happens in one place after the base
      // is ready.
      this.setup ();
    }



    /// <summary>
    /// Steps run in order because each one after the first uses elements that the XAML load
    /// creates.
    /// </summary>
    private void setup ()
    {
      // Must run first, because lvOtReq, valPendingCount and valCount are null until the XAML is
      // loaded.
      InitializeComponent ();
      /* Event Handler Setup */
      lvOtReq.RefreshCommand = new Xamarin.Forms.Command ( async () => await this.RefreshAction () );

      /* Align Content To IndicatorBar */
      valPendingCount.Margin = new Thickness ( 8,
                                                   valPendingCount.Margin.Top,
                                                   valPendingCount.Margin.Right,
                                                   valPendingCount.Margin.Bottom );
      // Only the left side changes, to 8. Top, right and bottom are copied from the current
      // margin, so the XAML values for those sides stay.
      valCount.Margin = new Thickness ( 8,
                                                valCount.Margin.Top,
                                                valCount.Margin.Right,
                                                valCount.Margin.Bottom );
    }


    #endregion


    #region   ---------------------------Method-------------------------------

    #region ___Private Method___


    #endregion


    #endregion
  }
}
