/*
 * Draws a profile-strength indicator from six boxes and three circles, each circle carrying an
 * icon, and lets callers color every piece separately through bindable Color properties. All
 * properties follow one pattern: a static BindableProperty with a gray default and one-way
 * binding, plus a CLR wrapper that forwards to SetValue and GetValue. When a value changes, its
 * callback casts the bindable back to this view and copies the color onto one named XAML element:
 * a box's BackgroundColor, a circle's BorderColor or an icon's TextColor. No piece reads another,
 * so properties may be set in any order.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MelviRix.Entities;

namespace MelviRix.Views.Applicant.Menus.TabItems.ApplicantHomeTab
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileStrengthPercentage : ContentView
    {
        /// <summary>
        /// InitializeComponent builds the XAML tree and assigns the named fields such as firstBox
        /// and firstCircle, which every change callback below writes to; they exist before any
        /// property can be set on an instance.
        /// </summary>
        public ProfileStrengthPercentage() => InitializeComponent();

        /// <summary>
        /// The callback runs only when the stored value actually changes, so the gray default is
        /// never pushed onto firstBox. Until a caller sets another color, the box keeps whatever
        /// background the XAML gives it, and setting Gray on a fresh view changes nothing because
        /// it equals the default.
        /// </summary>
        public static BindableProperty firstBoxColorProperty = BindableProperty.Create(propertyName: "FirstBoxColor", returnType: typeof(Color), declaringType: typeof(ProfileStrengthPercentage), defaultValue: Color.Gray, defaultBindingMode: BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ((ProfileStrengthPercentage)bindable).firstBox.BackgroundColor = (Color)newValue;
        });

        /// <summary>
        /// XAML setters and bindings find the property through the registered name "FirstBoxColor"
        /// and call SetValue directly, so logic added to this wrapper would be skipped by them.
        /// </summary>
        public Color FirstBoxColor
        {
            set { SetValue(firstBoxColorProperty, value); }
            get { return (Color)GetValue(firstBoxColorProperty); }
        }

        /// <summary>
        /// With OneWay binding a bound source color flows into this view, but coloring secondBox
        /// never writes back to that source.
        /// </summary>
        public static BindableProperty secondBoxColorProperty = BindableProperty.Create(propertyName: "SecondBoxColor", returnType: typeof(Color), declaringType: typeof(ProfileStrengthPercentage), defaultValue: Color.Gray, defaultBindingMode: BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ((ProfileStrengthPercentage)bindable).secondBox.BackgroundColor = (Color)newValue;
        });

        public Color SecondBoxColor
        {
            set { SetValue(secondBoxColorProperty, value); }
            get { return (Color)GetValue(secondBoxColorProperty); }
        }

        /// <summary>
        /// Example: binding ThirdBoxColor to a source whose color goes from Gray to Green fires
        /// this callback once with newValue Green, and thirdBox's background turns green.
        /// </summary>
        public static BindableProperty thirdBoxColorProperty = BindableProperty.Create(propertyName: "ThirdBoxColor", returnType: typeof(Color), declaringType: typeof(ProfileStrengthPercentage), defaultValue: Color.Gray, defaultBindingMode: BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ((ProfileStrengthPercentage)bindable).thirdBox.BackgroundColor = (Color)newValue;
        });

        public Color ThirdBoxColor
        {
            set { SetValue(thirdBoxColorProperty, value); }
            get { return (Color)GetValue(thirdBoxColorProperty); }
        }

        /// <summary>
        /// Same pattern as the boxes above, aimed at fourthBox.
        /// </summary>
        public static BindableProperty fourthBoxColorProperty = BindableProperty.Create(propertyName: "FourthBoxColor", returnType: typeof(Color), declaringType: typeof(ProfileStrengthPercentage), defaultValue: Color.Gray, defaultBindingMode: BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ((ProfileStrengthPercentage)bindable).fourthBox.BackgroundColor = (Color)newValue;
        });

        public Color FourthBoxColor
        {
            set { SetValue(fourthBoxColorProperty, value); }
            get { return (Color)GetValue(fourthBoxColorProperty); }
        }

        /// <summary>
        /// Same pattern, aimed at fifthBox.
        /// </summary>
        public static BindableProperty fifthBoxColorProperty = BindableProperty.Create(propertyName: "FifthBoxColor", returnType: typeof(Color), declaringType: typeof(ProfileStrengthPercentage), defaultValue: Color.Gray, defaultBindingMode: BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ((ProfileStrengthPercentage)bindable).fifthBox.BackgroundColor = (Color)newValue;
        });

        public Color FifthBoxColor
        {
            set { SetValue(fifthBoxColorProperty, value); }
            get { return (Color)GetValue(fifthBoxColorProperty); }
        }

        /// <summary>
        /// The box properties end here; nothing links a box color to any circle color, so each is
        /// set independently.
        /// </summary>
        public static BindableProperty sixthBoxColorProperty = BindableProperty.Create(propertyName: "SixthBoxColor", returnType: typeof(Color), declaringType: typeof(ProfileStrengthPercentage), defaultValue: Color.Gray, defaultBindingMode: BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ((ProfileStrengthPercentage)bindable).sixthBox.BackgroundColor = (Color)newValue;
        });

        public Color SixthBoxColor
        {
            set { SetValue(sixthBoxColorProperty, value); }
            get { return (Color)GetValue(sixthBoxColorProperty); }
        }

        /// <summary>
        /// Circle properties color the outline rather than the fill, so firstCircle keeps its XAML
        /// background and only its BorderColor follows this value.
        /// </summary>
        public static BindableProperty FirstCircleColorProperty = BindableProperty.Create(propertyName: "FirstCircleColor", returnType: typeof(Color), declaringType: typeof(ProfileStrengthPercentage), defaultValue: Color.Gray, defaultBindingMode: BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ((ProfileStrengthPercentage)bindable).firstCircle.BorderColor = (Color)newValue;
        });


        /// <summary>
        /// Wrapper for the first circle's outline color.
        /// </summary>
        public Color FirstCircleColor
        {
            set { SetValue(FirstCircleColorProperty, value); }
            get { return (Color)GetValue(FirstCircleColorProperty); }
        }

        /// <summary>
        /// The icon is its own element, firstCircleIcon, whose TextColor is set here; changing
        /// FirstCircleColor leaves the icon's color untouched, and the reverse holds too.
        /// </summary>
        public static BindableProperty FirstCircleColorIconProperty = BindableProperty.Create(propertyName: "FirstCircleColorIcon", returnType: typeof(Color), declaringType: typeof(ProfileStrengthPercentage), defaultValue: Color.Gray, defaultBindingMode: BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ((ProfileStrengthPercentage)bindable).firstCircleIcon.TextColor = (Color)newValue;
        });

        public Color FirstCircleColorIcon
        {
            set { SetValue(FirstCircleColorIconProperty, value); }
            get { return (Color)GetValue(FirstCircleColorIconProperty); }
        }

        /// <summary>
        /// Outline color for secondCircle, with the same gray default and change-only callback as
        /// the first circle.
        /// </summary>
        public static BindableProperty SecondCircleColorProperty = BindableProperty.Create(propertyName: "SecondCircleColor", returnType: typeof(Color), declaringType: typeof(ProfileStrengthPercentage), defaultValue: Color.Gray, defaultBindingMode: BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ((ProfileStrengthPercentage)bindable).secondCircle.BorderColor = (Color)newValue;
        });

        public Color SecondCircleColor
        {
            set { SetValue(SecondCircleColorProperty, value); }
            get { return (Color)GetValue(SecondCircleColorProperty); }
        }

        /// <summary>
        /// Text color for secondCircleIcon, separate from the second circle's border.
        /// </summary>
        public static BindableProperty SecondCircleColorIconProperty = BindableProperty.Create(propertyName: "SecondCircleColorIcon", returnType: typeof(Color), declaringType: typeof(ProfileStrengthPercentage), defaultValue: Color.Gray, defaultBindingMode: BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ((ProfileStrengthPercentage)bindable).secondCircleIcon.TextColor = (Color)newValue;
        });

        public Color SecondCircleColorIcon
        {
            set { SetValue(SecondCircleColorIconProperty, value); }
            get { return (Color)GetValue(SecondCircleColorIconProperty); }
        }

        /// <summary>
        /// Outline color for thirdCircle.
        /// </summary>
        public static BindableProperty ThirdCircleColorProperty = BindableProperty.Create(propertyName: "ThirdCircleColor", returnType: typeof(Color), declaringType: typeof(ProfileStrengthPercentage), defaultValue: Color.Gray, defaultBindingMode: BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ((ProfileStrengthPercentage)bindable).thirdCircle.BorderColor = (Color)newValue;
        });

        public Color ThirdCircleColor
        {
            set { SetValue(ThirdCircleColorProperty, value); }
            get { return (Color)GetValue(ThirdCircleColorProperty); }
        }

        /// <summary>
        /// Text color for thirdCircleIcon; like every callback here it casts newValue to Color,
        /// which holds because the property is registered with returnType Color.
        /// </summary>
        public static BindableProperty ThirdCircleColorIconProperty = BindableProperty.Create(propertyName: "ThirdCircleColorIcon", returnType: typeof(Color), declaringType: typeof(ProfileStrengthPercentage), defaultValue: Color.Gray, defaultBindingMode: BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ((ProfileStrengthPercentage)bindable).thirdCircleIcon.TextColor = (Color)newValue;
        });

        /// <summary>
        /// Last wrapper; GetValue returns the stored color or the gray default when nothing has
        /// been set, and the cast unboxes it to Color.
        /// </summary>
        public Color ThirdCircleColorIcon
        {
            set { SetValue(ThirdCircleColorIconProperty, value); }
            get { return (Color)GetValue(ThirdCircleColorIconProperty); }
        }
    }
}
