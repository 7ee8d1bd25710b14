// Stands in for Lottie.Forms: AnimationView keeps the animation it is given; nothing is drawn.
using Xamarin.Forms;

namespace Lottie.Forms
{
    /// <summary>
    /// AnimationView only stores what is set: unlike Lottie.Forms, which loads the animation and
    /// plays it, AutoPlay, Speed and RepeatMode here change nothing, and both enums hold fewer
    /// members than the library's.
    /// </summary>
    public enum AnimationSource
    {
        AnimationName,
        EmbeddedResource
    }

    public enum RepeatMode
    {
        Restart
    }

    public class AnimationView : View
    {
        public static readonly BindableProperty AnimationProperty = BindableProperty.Create(nameof(Animation), typeof(object), typeof(AnimationView), null);
        public static readonly BindableProperty AnimationSourceProperty = BindableProperty.Create(nameof(AnimationSource), typeof(AnimationSource), typeof(AnimationView), AnimationSource.AnimationName);
        public static readonly BindableProperty AutoPlayProperty = BindableProperty.Create(nameof(AutoPlay), typeof(bool), typeof(AnimationView), true);
        public static readonly BindableProperty RepeatModeProperty = BindableProperty.Create(nameof(RepeatMode), typeof(RepeatMode), typeof(AnimationView), RepeatMode.Restart);
        public static readonly BindableProperty SpeedProperty = BindableProperty.Create(nameof(Speed), typeof(float), typeof(AnimationView), 1f);
        public static readonly BindableProperty EnableMergePathsForKitKatAndAboveProperty = BindableProperty.Create(nameof(EnableMergePathsForKitKatAndAbove), typeof(bool), typeof(AnimationView), false);

        public object Animation { get => GetValue(AnimationProperty); set => SetValue(AnimationProperty, value); }
        public AnimationSource AnimationSource { get => (AnimationSource)GetValue(AnimationSourceProperty); set => SetValue(AnimationSourceProperty, value); }
        public bool AutoPlay { get => (bool)GetValue(AutoPlayProperty); set => SetValue(AutoPlayProperty, value); }
        public RepeatMode RepeatMode { get => (RepeatMode)GetValue(RepeatModeProperty); set => SetValue(RepeatModeProperty, value); }
        public float Speed { get => (float)GetValue(SpeedProperty); set => SetValue(SpeedProperty, value); }
        public bool EnableMergePathsForKitKatAndAbove { get => (bool)GetValue(EnableMergePathsForKitKatAndAboveProperty); set => SetValue(EnableMergePathsForKitKatAndAboveProperty, value); }
    }
}
