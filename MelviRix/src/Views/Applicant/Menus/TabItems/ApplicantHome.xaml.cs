/*
 * Code-behind for a home tab view that exposes bindable properties a page or view model sets, and
 * copies each change onto named child elements: percentage and count labels, the box and circle
 * colors of the profileStrength control, an activity indicator, the height of a frame, and the
 * height, items and visibility of a grouped list. The copying happens only inside each property's
 * propertyChanged callback, so a value equal to the stored one, including the default at start,
 * leaves the child as the XAML made it. Taps go the other way: four handlers check a bound
 * ICommand for null and for CanExecute(null), then run it with a bound parameter or the tapped
 * list item. One of them routes three frames to a single command by their ClassId.
 * InitializeComponent must run before any property changes, because every callback reaches into
 * the named elements it creates.
 */
using System;
using System.Windows.Input;
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.CustomControls.FrameCustom;
using MelviRix.Models.CommonModels;
using Prism.Mvvm;
using Xamarin.Forms;

namespace MelviRix.Views.Applicant.Menus.TabItems
{
    public partial class ApplicantHome : ContentView
    {
        /// <summary>
        /// Builds the view from its XAML. Every propertyChanged callback below dereferences a named
        /// child created by InitializeComponent (lblPercentage, profileStrength, LVGroupedItems,
        /// frameProfileOverview and others), so no bindable property may change before this call
        /// has run.
        /// </summary>
        public ApplicantHome()
        {
            InitializeComponent();
        }

        #region ProfilePercentage Help Command
        /// <summary>
        /// Command run by HelpTapped_Tapped. Bound OneWay, so the view only reads it; it has no
        /// propertyChanged callback because nothing in the layout depends on it, and while it is
        /// null a tap does nothing.
        /// </summary>
        public static BindableProperty ProfilePercentageHelpCommandProperty =
                                           BindableProperty.Create(propertyName: "ProfilePercentageHelpCommand",
                                                 returnType: typeof(ICommand),
                                                 declaringType: typeof(ApplicantHome),
                                                 defaultValue: null,
                                                 defaultBindingMode: BindingMode.OneWay);

        public ICommand ProfilePercentageHelpCommand
        {
            get { return (ICommand)GetValue(ProfilePercentageHelpCommandProperty); }
            set { SetValue(ProfilePercentageHelpCommandProperty, value); }
        }

        /// <summary>
        /// Value handed to the help command's Execute. Typed object, so whatever the source binds
        /// is passed through as is; the CanExecute guard never sees it.
        /// </summary>
        public static BindableProperty ProfilePercentageHelpCommandParameterProperty =
                                     BindableProperty.Create(propertyName: "ProfilePercentageHelpCommandParameter",
                                           returnType: typeof(object),
                                           declaringType: typeof(ApplicantHome),
                                           defaultValue: null,
                                           defaultBindingMode: BindingMode.OneWay);

        public object ProfilePercentageHelpCommandParameter
        {
            get { return GetValue(ProfilePercentageHelpCommandParameterProperty); }
            set { SetValue(ProfilePercentageHelpCommandParameterProperty, value); }
        }

        /// <summary>
        /// Runs the help command with its bound parameter. CanExecute receives null while Execute
        /// receives ProfilePercentageHelpCommandParameter; if the command is null or CanExecute
        /// returns false, the tap is dropped with no feedback.
        /// </summary>
        private void HelpTapped_Tapped(object sender, EventArgs e)
        {
            if (ProfilePercentageHelpCommand != null && ProfilePercentageHelpCommand.CanExecute(null))
            {
                ProfilePercentageHelpCommand.Execute(ProfilePercentageHelpCommandParameter);
            }
        }
        #endregion


        #region HomeProfilePercentage
        /// <summary>
        /// Profile completion value as text, shown with a percent sign appended. It is a string,
        /// not a number, so no rounding or range check happens here: "75" shows as "75%" and "120"
        /// as "120%". The default "0" never reaches the label on its own, because propertyChanged
        /// runs only when the stored value actually changes.
        /// </summary>
        public static BindableProperty HomeProfilePercentageProperty =
                                           BindableProperty.Create(propertyName: "HomeProfilePercentage",
                                                 returnType: typeof(string),
                                                 declaringType: typeof(ApplicantHome),
                                                 defaultValue: "0",
                                                 defaultBindingMode: BindingMode.TwoWay,
                                                 propertyChanged: (bindable, oldValue, newValue) =>
                                                 {
                                                     // bindable is the instance whose value changed;
                                                     // because the property is declared on ApplicantHome,
                                                     // the cast holds for this view and any subclass of
                                                     // it.
                                                     var control = (ApplicantHome)bindable;

                                                     // Concatenating a null string yields just "%", so
                                                     // setting the property to null leaves a bare percent
                                                     // sign instead of throwing.
                                                     control.lblPercentage.Text = (string)newValue + "%";
                                                 });

        public string HomeProfilePercentage
        {
            get { return (string)GetValue(HomeProfilePercentageProperty); }
            set { SetValue(HomeProfilePercentageProperty, value); }
        }
        #endregion

        #region HomeFirstBoxColor
        /// <summary>
        /// First of six box colors relayed to profileStrength. The default Gray is only the stored
        /// value; the child keeps its XAML color until a different color arrives, and setting Gray
        /// while Gray is stored raises no change.
        /// </summary>
        public static BindableProperty HomeFirstBoxColorProperty =
                                           BindableProperty.Create(propertyName: "HomeFirstBoxColor",
                                                 returnType: typeof(Color),
                                                 declaringType: typeof(ApplicantHome),
                                                 defaultValue: Color.Gray,
                                                 defaultBindingMode: BindingMode.TwoWay,
                                                 propertyChanged: (bindable, oldValue, newValue) =>
                                                 {
                                                     var control = (ApplicantHome)bindable;

                                                     // The callback runs after the new value is stored,
                                                     // so reading HomeFirstBoxColor here would already
                                                     // return newValue.
                                                     control.profileStrength.FirstBoxColor = (Color)newValue;
                                                 });

        public Color HomeFirstBoxColor
        {
            get { return (Color)GetValue(HomeFirstBoxColorProperty); }
            set { SetValue(HomeFirstBoxColorProperty, value); }
        }
        #endregion

        #region HomeSecondBoxColor
        /// <summary>
        /// Second box color. Each box property writes only its own profileStrength setter, so the
        /// order in which the six colors arrive has no effect on the result.
        /// </summary>
        public static BindableProperty HomeSecondBoxColorProperty =
                                           BindableProperty.Create(propertyName: "HomeSecondBoxColor",
                                                 returnType: typeof(Color),
                                                 declaringType: typeof(ApplicantHome),
                                                 defaultValue: Color.Gray,
                                                 defaultBindingMode: BindingMode.TwoWay,
                                                 propertyChanged: (bindable, oldValue, newValue) =>
                                                 {
                                                     var control = (ApplicantHome)bindable;

                                                     control.profileStrength.SecondBoxColor = (Color)newValue;
                                                 });

        public Color HomeSecondBoxColor
        {
            get { return (Color)GetValue(HomeSecondBoxColorProperty); }
            set { SetValue(HomeSecondBoxColorProperty, value); }
        }
        #endregion

        #region HomeThirdBoxColor
        /// <summary>
        /// Third box color. Nothing here derives a box color from HomeProfilePercentage or from
        /// another box; the bound source decides each of the six separately and must set every one
        /// it wants changed.
        /// </summary>
        public static BindableProperty HomeThirdBoxColorProperty =
                                           BindableProperty.Create(propertyName: "HomeThirdBoxColor",
                                                 returnType: typeof(Color),
                                                 declaringType: typeof(ApplicantHome),
                                                 defaultValue: Color.Gray,
                                                 defaultBindingMode: BindingMode.TwoWay,
                                                 propertyChanged: (bindable, oldValue, newValue) =>
                                                 {
                                                     var control = (ApplicantHome)bindable;

                                                     control.profileStrength.ThirdBoxColor = (Color)newValue;
                                                 });

        public Color HomeThirdBoxColor
        {
            get { return (Color)GetValue(HomeThirdBoxColorProperty); }
            set { SetValue(HomeThirdBoxColorProperty, value); }
        }
        #endregion

        #region HomeFourthBoxColor
        /// <summary>
        /// Fourth box color. Registered TwoWay like the other display properties, so if the value
        /// is changed on this view the binding writes it back to the source; the callback itself
        /// only pushes the value down to the child.
        /// </summary>
        public static BindableProperty HomeFourthBoxColorProperty =
                                           BindableProperty.Create(propertyName: "HomeFourthBoxColor",
                                                 returnType: typeof(Color),
                                                 declaringType: typeof(ApplicantHome),
                                                 defaultValue: Color.Gray,
                                                 defaultBindingMode: BindingMode.TwoWay,
                                                 propertyChanged: (bindable, oldValue, newValue) =>
                                                 {
                                                     var control = (ApplicantHome)bindable;

                                                     control.profileStrength.FourthBoxColor = (Color)newValue;
                                                 });

        public Color HomeFourthBoxColor
        {
            get { return (Color)GetValue(HomeFourthBoxColorProperty); }
            set { SetValue(HomeFourthBoxColorProperty, value); }
        }
        #endregion

        #region HomeFifthBoxColor
        /// <summary>
        /// Fifth box color, copied to profileStrength.FifthBoxColor on every change of the stored
        /// value.
        /// </summary>
        public static BindableProperty HomeFifthBoxColorProperty =
                                           BindableProperty.Create(propertyName: "HomeFifthBoxColor",
                                                 returnType: typeof(Color),
                                                 declaringType: typeof(ApplicantHome),
                                                 defaultValue: Color.Gray,
                                                 defaultBindingMode: BindingMode.TwoWay,
                                                 propertyChanged: (bindable, oldValue, newValue) =>
                                                 {
                                                     var control = (ApplicantHome)bindable;

                                                     control.profileStrength.FifthBoxColor = (Color)newValue;
                                                 });

        public Color HomeFifthBoxColor
        {
            get { return (Color)GetValue(HomeFifthBoxColorProperty); }
            set { SetValue(HomeFifthBoxColorProperty, value); }
        }
        #endregion

        #region HomeSixthBoxColor
        /// <summary>
        /// Sixth box color. A reset to Color.Gray raises the callback only when the previous value
        /// was some other color.
        /// </summary>
        public static BindableProperty HomeSixthBoxColorProperty =
                                           BindableProperty.Create(propertyName: "HomeSixthBoxColor",
                                                 returnType: typeof(Color),
                                                 declaringType: typeof(ApplicantHome),
                                                 defaultValue: Color.Gray,
                                                 defaultBindingMode: BindingMode.TwoWay,
                                                 propertyChanged: (bindable, oldValue, newValue) =>
                                                 {
                                                     var control = (ApplicantHome)bindable;

                                                     control.profileStrength.SixthBoxColor = (Color)newValue;
                                                 });

        public Color HomeSixthBoxColor
        {
            get { return (Color)GetValue(HomeSixthBoxColorProperty); }
            set { SetValue(HomeSixthBoxColorProperty, value); }
        }
        #endregion

        #region HomeFirstCircleColor
        /// <summary>
        /// Circles come in pairs: this circle color and a separate icon color in
        /// HomeFirstCircleColorIcon. Each goes to its own profileStrength property, so changing one
        /// leaves the other as it was.
        /// </summary>
        public static BindableProperty HomeFirstCircleColorProperty =
                                           BindableProperty.Create(propertyName: "HomeFirstCircleColor",
                                                 returnType: typeof(Color),
                                                 declaringType: typeof(ApplicantHome),
                                                 defaultValue: Color.Gray,
                                                 defaultBindingMode: BindingMode.TwoWay,
                                                 propertyChanged: (bindable, oldValue, newValue) =>
                                                 {
                                                     var control = (ApplicantHome)bindable;

                                                     control.profileStrength.FirstCircleColor = (Color)newValue;
                                                 });

        public Color HomeFirstCircleColor
        {
            get { return (Color)GetValue(HomeFirstCircleColorProperty); }
            set { SetValue(HomeFirstCircleColorProperty, value); }
        }
        #endregion

        #region HomeFirstCircleColorIcon
        /// <summary>
        /// Icon color for the first circle, set independently of HomeFirstCircleColor; a source
        /// that wants both to change must set both.
        /// </summary>
        public static BindableProperty HomeFirstCircleColorIconProperty =
                                           BindableProperty.Create(propertyName: "HomeFirstCircleColorIcon",
                                                 returnType: typeof(Color),
                                                 declaringType: typeof(ApplicantHome),
                                                 defaultValue: Color.Gray,
                                                 defaultBindingMode: BindingMode.TwoWay,
                                                 propertyChanged: (bindable, oldValue, newValue) =>
                                                 {
                                                     var control = (ApplicantHome)bindable;

                                                     control.profileStrength.FirstCircleColorIcon = (Color)newValue;
                                                 });

        public Color HomeFirstCircleColorIcon
        {
            get { return (Color)GetValue(HomeFirstCircleColorIconProperty); }
            set { SetValue(HomeFirstCircleColorIconProperty, value); }
        }
        #endregion

        #region HomeSecondCircleColor
        /// <summary>
        /// Second circle color. This view relays three circle pairs against six boxes, each with
        /// the same Gray default.
        /// </summary>
        public static BindableProperty HomeSecondCircleColorProperty =
                                           BindableProperty.Create(propertyName: "HomeSecondCircleColor",
                                                 returnType: typeof(Color),
                                                 declaringType: typeof(ApplicantHome),
                                                 defaultValue: Color.Gray,
                                                 defaultBindingMode: BindingMode.TwoWay,
                                                 propertyChanged: (bindable, oldValue, newValue) =>
                                                 {
                                                     var control = (ApplicantHome)bindable;

                                                     control.profileStrength.SecondCircleColor = (Color)newValue;
                                                 });

        public Color HomeSecondCircleColor
        {
            get { return (Color)GetValue(HomeSecondCircleColorProperty); }
            set { SetValue(HomeSecondCircleColorProperty, value); }
        }
        #endregion

        #region HomeSecondCircleColorIcon
        /// <summary>
        /// Icon color for the second circle, forwarded to profileStrength.SecondCircleColorIcon
        /// without reference to the circle color itself.
        /// </summary>
        public static BindableProperty HomeSecondCircleColorIconProperty =
                                           BindableProperty.Create(propertyName: "HomeSecondCircleColorIcon",
                                                 returnType: typeof(Color),
                                                 declaringType: typeof(ApplicantHome),
                                                 defaultValue: Color.Gray,
                                                 defaultBindingMode: BindingMode.TwoWay,
                                                 propertyChanged: (bindable, oldValue, newValue) =>
                                                 {
                                                     var control = (ApplicantHome)bindable;

                                                     control.profileStrength.SecondCircleColorIcon = (Color)newValue;
                                                 });

        public Color HomeSecondCircleColorIcon
        {
            get { return (Color)GetValue(HomeSecondCircleColorIconProperty); }
            set { SetValue(HomeSecondCircleColorIconProperty, value); }
        }
        #endregion

        #region HomeThirdCircleColor
        /// <summary>
        /// Third circle color, copied to profileStrength.ThirdCircleColor on each change.
        /// </summary>
        public static BindableProperty HomeThirdCircleColorProperty =
                                           BindableProperty.Create(propertyName: "HomeThirdCircleColor",
                                                 returnType: typeof(Color),
                                                 declaringType: typeof(ApplicantHome),
                                                 defaultValue: Color.Gray,
                                                 defaultBindingMode: BindingMode.TwoWay,
                                                 propertyChanged: (bindable, oldValue, newValue) =>
                                                 {
                                                     var control = (ApplicantHome)bindable;

                                                     control.profileStrength.ThirdCircleColor = (Color)newValue;
                                                 });

        public Color HomeThirdCircleColor
        {
            get { return (Color)GetValue(HomeThirdCircleColorProperty); }
            set { SetValue(HomeThirdCircleColorProperty, value); }
        }
        #endregion

        #region HomeThirdCircleColorIcon
        /// <summary>
        /// Icon color for the third and last circle pair relayed by this view.
        /// </summary>
        public static BindableProperty HomeThirdCircleColorIconProperty =
                                           BindableProperty.Create(propertyName: "HomeThirdCircleColorIcon",
                                                 returnType: typeof(Color),
                                                 declaringType: typeof(ApplicantHome),
                                                 defaultValue: Color.Gray,
                                                 defaultBindingMode: BindingMode.TwoWay,
                                                 propertyChanged: (bindable, oldValue, newValue) =>
                                                 {
                                                     var control = (ApplicantHome)bindable;

                                                     control.profileStrength.ThirdCircleColorIcon = (Color)newValue;
                                                 });

        public Color HomeThirdCircleColorIcon
        {
            get { return (Color)GetValue(HomeThirdCircleColorIconProperty); }
            set { SetValue(HomeThirdCircleColorIconProperty, value); }
        }
        #endregion

        #region HomeActivityIndicatorIsVisible
        /// <summary>
        /// Shows or hides HomeActivityIndicator. With default false the first true makes it visible
        /// and a later false hides it again; setting true twice in a row raises only one change.
        /// </summary>
        public static BindableProperty HomeActivityIndicatorIsVisibleProperty =
                                           BindableProperty.Create(propertyName: "HomeActivityIndicatorIsVisible",
                                                 returnType: typeof(bool),
                                                 declaringType: typeof(ApplicantHome),
                                                 defaultValue: false,
                                                 defaultBindingMode: BindingMode.TwoWay,
                                                 propertyChanged: (bindable, oldValue, newValue) =>
                                                 {
                                                     var control = (ApplicantHome)bindable;

                                                     // Only IsVisible is driven from this property; every
                                                     // other setting of the indicator comes from its
                                                     // XAML.
                                                     control.HomeActivityIndicator.IsVisible = (bool)newValue;
                                                 });

        public bool HomeActivityIndicatorIsVisible
        {
            get { return (bool)GetValue(HomeActivityIndicatorIsVisibleProperty); }
            set { SetValue(HomeActivityIndicatorIsVisibleProperty, value); }
        }
        #endregion

        #region HomeTotalJobsCount
        /// <summary>
        /// Job count shown exactly as given in lblTotalJobsCount. It is a string, so any number
        /// formatting is the source's job, and null clears the label's text.
        /// </summary>
        public static BindableProperty HomeTotalJobsCountProperty =
                                           BindableProperty.Create(propertyName: "HomeTotalJobsCount",
                                                 returnType: typeof(string),
                                                 declaringType: typeof(ApplicantHome),
                                                 defaultValue: "0",
                                                 defaultBindingMode: BindingMode.TwoWay,
                                                 propertyChanged: (bindable, oldValue, newValue) =>
                                                 {
                                                     var control = (ApplicantHome)bindable;

                                                     // Unlike the percentage label, no suffix is added,
                                                     // so "12" shows as "12".
                                                     control.lblTotalJobsCount.Text = (string)newValue;
                                                 });

        public string HomeTotalJobsCount
        {
            get { return (string)GetValue(HomeTotalJobsCountProperty); }
            set { SetValue(HomeTotalJobsCountProperty, value); }
        }
        #endregion

        #region HomeMatchedJobsCount
        /// <summary>
        /// Matched-jobs count, written straight into lblMatchedJobsCount; the default "0" is only
        /// the stored value, and the label keeps its XAML text until a different string is set.
        /// </summary>
        public static BindableProperty HomeMatchedJobsCountProperty =
                                           BindableProperty.Create(propertyName: "HomeMatchedJobsCount",
                                                 returnType: typeof(string),
                                                 declaringType: typeof(ApplicantHome),
                                                 defaultValue: "0",
                                                 defaultBindingMode: BindingMode.TwoWay,
                                                 propertyChanged: (bindable, oldValue, newValue) =>
                                                 {
                                                     var control = (ApplicantHome)bindable;

                                                     control.lblMatchedJobsCount.Text = (string)newValue;
                                                 });

        public string HomeMatchedJobsCount
        {
            get { return (string)GetValue(HomeMatchedJobsCountProperty); }
            set { SetValue(HomeMatchedJobsCountProperty, value); }
        }
        #endregion

        #region HomeApplicationsCount
        /// <summary>
        /// Applications count, copied unchanged to lblApplicationsCount whenever the stored string
        /// changes.
        /// </summary>
        public static BindableProperty HomeApplicationsCountProperty =
                                           BindableProperty.Create(propertyName: "HomeApplicationsCount",
                                                 returnType: typeof(string),
                                                 declaringType: typeof(ApplicantHome),
                                                 defaultValue: "0",
                                                 defaultBindingMode: BindingMode.TwoWay,
                                                 propertyChanged: (bindable, oldValue, newValue) =>
                                                 {
                                                     var control = (ApplicantHome)bindable;

                                                     control.lblApplicationsCount.Text = (string)newValue;
                                                 });

        public string HomeApplicationsCount
        {
            get { return (string)GetValue(HomeApplicationsCountProperty); }
            set { SetValue(HomeApplicationsCountProperty, value); }
        }
        #endregion

        #region FrameHeight
        /// <summary>
        /// Height request for frameProfileOverview, default 40. A new value is applied only if it
        /// is greater than zero; otherwise the value stored just before is used. Trace: 40 to 120
        /// sets 120; 120 to 0 sets 120 again while the property now holds 0; a following -5 then
        /// has oldValue 0 and sets HeightRequest to 0.
        /// </summary>
        public static BindableProperty FrameHeightProperty =
                                           BindableProperty.Create(propertyName: "FrameHeight",
                                                 returnType: typeof(double),
                                                 declaringType: typeof(ApplicantHome),
                                                 defaultValue: 40.0,
                                                 defaultBindingMode: BindingMode.TwoWay,
                                                 propertyChanged: (bindable, oldValue, newValue) =>
                                                 {
                                                     var control = (ApplicantHome)bindable;

                                                     // Zero, negative values and NaN all fail this test,
                                                     // since any comparison with NaN is false.
                                                     if ((double)newValue > 0.0)
                                                     {
                                                         control.frameProfileOverview.HeightRequest = (double)newValue;
                                                     }
                                                     else
                                                     {
                                                         // Falls back to the previous stored property value,
                                                         // not to the frame's current HeightRequest; the
                                                         // rejected value stays stored in FrameHeight.
                                                         control.frameProfileOverview.HeightRequest = (double)oldValue;
                                                     }
                                                 });

        public double FrameHeight
        {
            get { return (double)GetValue(FrameHeightProperty); }
            set { SetValue(FrameHeightProperty, value); }
        }
        #endregion

        #region LVHeight
        /// <summary>
        /// Height request for the grouped list, default 0. No bound is checked here, unlike
        /// FrameHeight, so any value, zero or negative, goes straight to HeightRequest; in
        /// Xamarin.Forms -1 is the "no request" value.
        /// </summary>
        public static BindableProperty LVHeightProperty =
                                           BindableProperty.Create(propertyName: "LVHeight",
                                                 returnType: typeof(double),
                                                 declaringType: typeof(ApplicantHome),
                                                 defaultValue: 0.0,
                                                 defaultBindingMode: BindingMode.TwoWay,
                                                 propertyChanged: (bindable, oldValue, newValue) =>
                                                 {
                                                     var control = (ApplicantHome)bindable;
                                                     // The list's height is driven entirely by the
                                                     // source; setting LVItemSource does not resize it,
                                                     // so the two must be kept in step by whoever binds
                                                     // them.
                                                     control.LVGroupedItems.HeightRequest = (double)newValue;
                                                 });

        public double LVHeight
        {
            get { return (double)GetValue(LVHeightProperty); }
            set { SetValue(LVHeightProperty, value); }
        }
        #endregion

        #region LVItemSource
        /// <summary>
        /// Item collection shown by LVGroupedItems. The list receives this instance itself;
        /// replacing the instance runs this callback, while changes made inside the same instance
        /// do not.
        /// </summary>
        public static BindableProperty LVItemSourceProperty =
                                           BindableProperty.Create(propertyName: "LVItemSource",
                                                 returnType: typeof(SmartObservableCollection<ProfileOverviewModel>),
                                                 declaringType: typeof(ApplicantHome),
                                                 defaultValue: null,
                                                 defaultBindingMode: BindingMode.TwoWay,
                                                 propertyChanged: (bindable, oldValue, newValue) =>
                                                 {
                                                     var control = (ApplicantHome)bindable;
                                                     // A null value casts to null, which clears the
                                                     // list's ItemsSource.
                                                     var itemSource = (SmartObservableCollection<ProfileOverviewModel>)newValue;
                                                     // Setting ItemsSource to the instance already held
                                                     // by the list still runs, because the comparison
                                                     // that suppresses the callback is against the stored
                                                     // property value, not against the list.
                                                     control.LVGroupedItems.ItemsSource = itemSource;
                                                 });

        public SmartObservableCollection<ProfileOverviewModel> LVItemSource
        {
            get { return (SmartObservableCollection<ProfileOverviewModel>)GetValue(LVItemSourceProperty); }
            set { SetValue(LVItemSourceProperty, value); }
        }
        #endregion

        #region ProfileOverviewItemCommand
        /// <summary>
        /// Command run when a row of LVGroupedItems is tapped; the handler hands it the tapped item
        /// itself.
        /// </summary>
        public static BindableProperty ProfileOverviewItemCommandProperty =
                                           BindableProperty.Create(propertyName: "ProfileOverviewItemCommand",
                                                 returnType: typeof(ICommand),
                                                 declaringType: typeof(ApplicantHome),
                                                 defaultValue: null,
                                                 defaultBindingMode: BindingMode.OneWay);

        public ICommand ProfileOverviewItemCommand
        {
            get { return (ICommand)GetValue(ProfileOverviewItemCommandProperty); }
            set { SetValue(ProfileOverviewItemCommandProperty, value); }
        }

        public static BindableProperty ProfileOverviewItemCommandParameterProperty =
                                     BindableProperty.Create(propertyName: "ProfileOverviewItemCommandParameter",
                                           returnType: typeof(ProfileOverviewModel),
                                           declaringType: typeof(ApplicantHome),
                                           defaultValue: null,
                                           defaultBindingMode: BindingMode.OneWay);

        public ProfileOverviewModel ProfileOverviewItemCommandParameter
        {
            get { return (ProfileOverviewModel)GetValue(ProfileOverviewItemCommandParameterProperty); }
            set { SetValue(ProfileOverviewItemCommandParameterProperty, value); }
        }

        /// <summary>
        /// Passes e.Item, the object behind the tapped row, to the command, so the command sees the
        /// list entry rather than a bound parameter. As in the other handlers, CanExecute receives
        /// null, not that item, and a null or refusing command leaves the tap unanswered.
        /// </summary>
        private void LVGroupedItems_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (ProfileOverviewItemCommand != null && ProfileOverviewItemCommand.CanExecute(null))
            {
                ProfileOverviewItemCommand.Execute(e.Item);
            }
        }
        #endregion

        #region Jobs Command
        /// <summary>
        /// One command shared by three tap targets; TapGestureRecognizer_Tapped picks which of the
        /// three parameters below it receives, which is the only thing that differs between the
        /// targets.
        /// </summary>
        public static BindableProperty JobsCommandProperty =
                                           BindableProperty.Create(propertyName: "JobsCommand",
                                                 returnType: typeof(ICommand),
                                                 declaringType: typeof(ApplicantHome),
                                                 defaultValue: null,
                                                 defaultBindingMode: BindingMode.OneWay);

        public ICommand JobsCommand
        {
            get { return (ICommand)GetValue(JobsCommandProperty); }
            set { SetValue(JobsCommandProperty, value); }
        }

        /// <summary>
        /// Passed to JobsCommand when the tapped frame's ClassId is "1".
        /// </summary>
        public static BindableProperty MatchedJobsCommandParameterProperty =
                                     BindableProperty.Create(propertyName: "MatchedJobsCommandParameter",
                                           returnType: typeof(object),
                                           declaringType: typeof(ApplicantHome),
                                           defaultValue: null,
                                           defaultBindingMode: BindingMode.OneWay);

        public object MatchedJobsCommandParameter
        {
            get { return GetValue(MatchedJobsCommandParameterProperty); }
            set { SetValue(MatchedJobsCommandParameterProperty, value); }
        }

        /// <summary>
        /// Passed to JobsCommand when the tapped frame's ClassId is "2".
        /// </summary>
        public static BindableProperty JobsAppliedCommandParameterProperty =
                                     BindableProperty.Create(propertyName: "JobsAppliedCommandParameter",
                                           returnType: typeof(object),
                                           declaringType: typeof(ApplicantHome),
                                           defaultValue: null,
                                           defaultBindingMode: BindingMode.OneWay);

        public object JobsAppliedCommandParameter
        {
            get { return GetValue(JobsAppliedCommandParameterProperty); }
            set { SetValue(JobsAppliedCommandParameterProperty, value); }
        }

        /// <summary>
        /// Passed to JobsCommand when the tapped frame's ClassId is "3".
        /// </summary>
        public static BindableProperty JobBoardCommandParameterProperty =
                                     BindableProperty.Create(propertyName: "JobBoardCommandParameter",
                                           returnType: typeof(object),
                                           declaringType: typeof(ApplicantHome),
                                           defaultValue: null,
                                           defaultBindingMode: BindingMode.OneWay);

        public object JobBoardCommandParameter
        {
            get { return GetValue(JobBoardCommandParameterProperty); }
            set { SetValue(JobBoardCommandParameterProperty, value); }
        }

        /// <summary>
        /// Routes a frame tap to JobsCommand by the sender's ClassId: "1" sends
        /// MatchedJobsCommandParameter, "2" JobsAppliedCommandParameter, "3"
        /// JobBoardCommandParameter. Any other id, including null, runs nothing. The sender must be
        /// an iOSFrameMaterial; the direct cast throws InvalidCastException for any other type.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var clickedView = (iOSFrameMaterial)sender;
            var commandId = clickedView.ClassId;

            // Checked once before the id is read, so a null or refusing command blocks all three
            // targets alike.
            if (JobsCommand != null && JobsCommand.CanExecute(null))
            {
                // C# string equality is ordinal and exact, so ids such as " 1" or "01" match none
                // of the branches.
                if (commandId == "1")
                {
                    JobsCommand.Execute(MatchedJobsCommandParameter);
                }
                else if (commandId == "2")
                {
                    JobsCommand.Execute(JobsAppliedCommandParameter);
                }
                else if (commandId == "3")
                {
                    JobsCommand.Execute(JobBoardCommandParameter);
                }
            }
        }
        #endregion

        #region IsHeaderSelected
        /// <summary>
        /// Expands or collapses the overview list. The default false raises no change, so the state
        /// at start comes from the XAML; the first true shows the list and separator and turns the
        /// header icon.
        /// </summary>
        public static BindableProperty IsHeaderSelectedProperty =
                                           BindableProperty.Create(propertyName: "IsHeaderSelected",
                                                 returnType: typeof(bool),
                                                 declaringType: typeof(ApplicantHome),
                                                 defaultValue: false,
                                                 defaultBindingMode: BindingMode.TwoWay,
                                                 propertyChanged: (bindable, oldValue, newValue) =>
                                                 {
                                                     var control = (ApplicantHome)bindable;

                                                     var isSelected = (bool)newValue;
                                                     // The list and its separator always receive the same
                                                     // flag, so they cannot show different states.
                                                     control.LVGroupedItems.IsVisible = isSelected;
                                                     control.HeaderSeparator.IsVisible = isSelected;

                                                     // RotateTo sets an absolute angle over 250 ms, so a
                                                     // repeated true stays at -180, and false returns to
                                                     // 0 from wherever the icon is, even partway through
                                                     // an animation. The returned task is not awaited, so
                                                     // the callback returns while the icon is still
                                                     // turning.
                                                     if (isSelected)
                                                     {
                                                         control.ProfileOverviewHeaderIcon.RotateTo(-180, 250, null);
                                                     }
                                                     else
                                                     {
                                                         control.ProfileOverviewHeaderIcon.RotateTo(0, 250, null);
                                                     }
                                                 });

        public bool IsHeaderSelected
        {
            get { return (bool)GetValue(IsHeaderSelectedProperty); }
            set { SetValue(IsHeaderSelectedProperty, value); }
        }
        #endregion

        #region HeaderTappedCommandParameter
        /// <summary>
        /// Value handed to HeaderTappedCommand's Execute when the header is tapped.
        /// </summary>
        public static BindableProperty HeaderTappedCommandParameterProperty =
                                           BindableProperty.Create(propertyName: "HeaderTappedCommandParameter",
                                                 returnType: typeof(object),
                                                 declaringType: typeof(ApplicantHome),
                                                 defaultValue: null,
                                                 defaultBindingMode: BindingMode.OneWay);

        public object HeaderTappedCommandParameter
        {
            get { return GetValue(HeaderTappedCommandParameterProperty); }
            set { SetValue(HeaderTappedCommandParameterProperty, value); }
        }
        #endregion

        #region HeaderTappedCommand
        /// <summary>
        /// Registered with object as its type; the getter's cast means a bound value must be an
        /// ICommand or null when it is read.
        /// </summary>
        public static BindableProperty HeaderTappedCommandProperty =
                                           BindableProperty.Create(propertyName: "HeaderTappedCommand",
                                                 returnType: typeof(object),
                                                 declaringType: typeof(ApplicantHome),
                                                 defaultValue: null,
                                                 defaultBindingMode: BindingMode.OneWay);

        public ICommand HeaderTappedCommand
        {
            get { return (ICommand)GetValue(HeaderTappedCommandProperty); }
            set { SetValue(HeaderTappedCommandProperty, value); }
        }

        /// <summary>
        /// Runs the header command on tap. This view never flips IsHeaderSelected itself; the list
        /// expands or collapses only when the source updates that bound property.
        /// </summary>
        private void HeaderTapped_Tapped(object sender, EventArgs e)
        {
            if (HeaderTappedCommand != null && HeaderTappedCommand.CanExecute(null))
            {
                HeaderTappedCommand.Execute(HeaderTappedCommandParameter);
            }
        }
        #endregion
    }
}
