namespace Lorrerex.Solution.Mobile.Claim
{
    using global::Lorrerex.Solution.Claim.Api;
    using global::Lorrerex.Solution.Claim.Api.Request;
    using global::Lorrerex.Solution.Mobile.Claim.Converter;
    using global::Lorrerex.Solution.Mobile.Shared;
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class View : BaseContentPage
    {
    }
}
