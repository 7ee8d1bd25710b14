/*
 * Shows a back-camera CameraX preview and runs on-device Firebase text recognition on each
 * analyzed frame, looking for a line or word that contains "EFSTA.NET#" followed by exactly 24
 * leading digits. OnElementChanged creates the PreviewView and requests the camera provider; when
 * that future completes, Run binds the preview and image analysis to the activity's lifecycle.
 * Analyze runs on a single-thread executor, closes every frame and posts a matching number to the
 * element's ScanResultHandle on the UI thread. The torch follows the element's TorchOn property,
 * and Dispose turns it off, unbinds the camera and stops the executor.
 */
using System;
using Android.Content;
using Android.Gms.Tasks;
using Android.Graphics;
using Android.Util;
using Android.Views;
using AndroidX.Camera.Core;
using AndroidX.Camera.Lifecycle;
using AndroidX.Camera.View;
using AndroidX.Core.Content;
using AndroidX.Lifecycle;
using Firebase;
using Firebase.ML.Vision;
using Firebase.ML.Vision.Common;
using Firebase.ML.Vision.Text;
using Google.Common.Util.Concurrent;
using Java.Lang;
using Java.Util.Concurrent;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using System.Threading.Tasks;

[assembly: ExportRenderer(typeof(Gem2Go.OcrViewRender), typeof(Gem2Go.Shared.OcrViewRenderer))]
namespace Gem2Go.Shared
{
    public class OcrViewRenderer : ViewRenderer<OcrViewRender, PreviewView>, IRunnable, ImageAnalysis.IAnalyzer
    {
        /// <summary>
        /// A single thread means frames are analyzed one at a time, in order.
        /// </summary>
        IExecutorService executor = Executors.NewSingleThreadExecutor();

        OcrViewRender _ws = null;
        PreviewView mCameraView;
        ISurfaceHolder holder;
        Canvas canvas;
        Paint paint;
        private int xOffset;
        private int yOffset;
        private int boxWidth;
        private int boxHeight;
        ProcessCameraProvider cameraProvider = null;
        ICamera camera = null;
        IListenableFuture cameraProviderFuture = null;

        /// <summary>
        /// Set first in Dispose and checked in Analyze, so a recognition that completes after
        /// disposal delivers no result.
        /// </summary>
        bool isDisposed = false;
        public OcrViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<OcrViewRender> e)
        {
            base.OnElementChanged(e);

            // A null new element means the renderer is being detached, so no camera is started.
            if (e.NewElement == null)
                return;

            mCameraView = new PreviewView(Context);
            SetNativeControl(mCameraView);
            startCamera();
            _ws = (OcrViewRender)e.NewElement;
        }

        /// <summary>
        /// Does nothing without a bound camera, an element or a flash unit, and skips the call when
        /// the torch already matches TorchOn.
        /// </summary>
        private void HandleTorch()
        {
            if (camera == null || Element == null || !camera.CameraInfo.HasFlashUnit)
                return;

            if ((Element.TorchOn && IsTorchOn()) || (!Element.TorchOn && !IsTorchOn()))
                return;

            camera.CameraControl.EnableTorch(Element.TorchOn);
        }

        private bool IsTorchOn()
        {
            if (camera == null || !camera.CameraInfo.HasFlashUnit)
                return false;

            // TorchState is observable camera data; its current value is compared with the On
            // state.
            return (int)camera.CameraInfo.TorchState?.Value == TorchState.On;
        }

        private void DisableTorchIfNeeded()
        {
            if (camera == null || !camera.CameraInfo.HasFlashUnit || (int)camera.CameraInfo.TorchState?.Value != TorchState.On)
                return;

            camera.CameraControl.EnableTorch(false);
        }

        /// <summary>
        /// Runs on the main executor as the provider future's listener, so Get returns the
        /// completed provider without waiting; failures are logged, not thrown.
        /// </summary>
        public void Run()
        {
            try
            {
                cameraProvider = (ProcessCameraProvider)((IFuture)cameraProviderFuture).Get();
                // Everything previously bound to the provider is released first, so only this
                // renderer's preview and analysis are bound afterwards.
                cameraProvider.UnbindAll();
                bindPreview(cameraProvider);
            }
            catch (System.Exception ex)
            {
                Log.Error("OcrViewRenderer", ex.ToString());
            }
        }

        /// <summary>
        /// Maps CameraX rotation degrees to Firebase metadata constants; any value other than 0,
        /// 90, 180 or 270 throws IllegalArgumentException.
        /// </summary>
        int degreesToFirebaseRotation(int degrees)
        {
            switch (degrees)
            {
                case 0:
                    return FirebaseVisionImageMetadata.Rotation0;
                case 90:
                    return FirebaseVisionImageMetadata.Rotation90;
                case 180:
                    return FirebaseVisionImageMetadata.Rotation180;
                case 270:
                    return FirebaseVisionImageMetadata.Rotation270;
                default:
                    throw new IllegalArgumentException("Rotation must be 0, 90, 180, or 270.");
            }
        }

        private void startCamera()
        {
            cameraProviderFuture = ProcessCameraProvider.GetInstance(Context);
            // Passing this registers the IRunnable Run method as the completion callback, invoked
            // on the main thread.
            cameraProviderFuture.AddListener(this, ContextCompat.GetMainExecutor(Context));

        }
        void bindPreview(ProcessCameraProvider cameraProvider)
        {
            var preview = new Preview.Builder()
               .Build();

            var cameraSelector = new CameraSelector.Builder()
                .RequireLensFacing(CameraSelector.LensFacingBack)
                .Build();

            preview.SetSurfaceProvider(mCameraView.SurfaceProvider);

            // Frames are requested at 640x480, and with keep-only-latest CameraX drops older
            // frames while the analyzer is busy, so analysis never queues a backlog.
            var imageAnalysis = new ImageAnalysis.Builder()
                .SetTargetResolution(new Android.Util.Size(640, 480))
                .SetBackpressureStrategy(ImageAnalysis.StrategyKeepOnlyLatest)
                .Build();

            imageAnalysis.SetAnalyzer(executor, this);

            // The cameras are bound to the hosting activity as lifecycle owner, so they follow its
            // start and stop; the returned camera is later used by the torch methods.
            camera = cameraProvider.BindToLifecycle((ILifecycleOwner)Context.GetActivity(), cameraSelector,imageAnalysis, preview);

        }

        void DrawFocusRect()
        {
            var height = mCameraView.Height;
            var width = mCameraView.Width;
            int left, top, right, bottom;
            var smallerValue = width;

            if (height < width)
            {
                smallerValue = height;
            }

            int sizeOfBox = (int)(0.05 * smallerValue);
            smallerValue = smallerValue - sizeOfBox;

            var res = new Android.Graphics.Color(0);

            canvas = this.holder.LockCanvas();
            canvas.DrawColor(res, PorterDuff.Mode.Clear);
            paint = new Paint();

            paint.SetStyle(Paint.Style.Stroke);
            paint.Color = Android.Graphics.Color.ParseColor("#b3dabb");

            paint.StrokeWidth = 5;

            left = width / 2 - smallerValue / 3;
            top = height / 2 - smallerValue / 3;
            right = width / 2 + smallerValue / 3;
            bottom = height / 2 + smallerValue / 3;

            xOffset = left;
            yOffset = top;
            boxHeight = bottom - top;
            boxWidth = right - left;

            canvas.DrawRect(left, top, right, bottom, paint);

            holder.UnlockCanvasAndPost(canvas);
        }

        /// <summary>
        /// Turns the torch off and unbinds the cameras before the base disposal, while the camera
        /// references are still valid.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            isDisposed = true;
            DisableTorchIfNeeded();
            if (cameraProvider != null)
                cameraProvider.UnbindAll();
            executor?.Shutdown();

            base.Dispose(disposing);
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == TorreviaCameraView.TorchOnProperty.PropertyName)
                HandleTorch();
        }

        /// <summary>
        /// Frames pass through a bitmap before recognition; async void means exceptions are not
        /// seen by the caller, so recognition failures are caught and leave fbVisionText null.
        /// </summary>
        public async void Analyze(IImageProxy image)
        {
            int rotation = degreesToFirebaseRotation(image.ImageInfo.RotationDegrees);
            // An empty proxy or media image is still closed, because CameraX delivers no further
            // frames until each one is closed.
            if (image == null || image.Image == null)
            {
                SafeCloseImageProxy(image);
                return;
            }
            var resultImage = FirebaseVisionImage.FromMediaImage(image.Image, rotation);
            var textRecognizer = FirebaseVision.Instance.OnDeviceTextRecognizer;

            Java.Lang.Object fbVisionText = null;

            try
            {
                // The Firebase Task is bridged to an awaitable .NET task, so this method resumes
                // only after recognition completes.
                fbVisionText = await ToAwaitableTask(textRecognizer.ProcessImage(FirebaseVisionImage.FromBitmap(resultImage.Bitmap)));
            }
            catch (System.Exception ex)
            {

            }


            if (fbVisionText != null && fbVisionText.GetType() == typeof(FirebaseVisionText))
            {
                var visionText = (FirebaseVisionText)fbVisionText;
                var resultText = visionText.Text;

                // The search stops at the first match: each line's full text is checked before its
                // individual elements, and the outer loops break once efstaNr is set.
                string efstaNr = "";
                foreach (var block in visionText.TextBlocks)
                {
                    if (!string.IsNullOrEmpty(efstaNr)) break;
                    var blockText = block.Text;

                    foreach (var line in block.Lines)
                    {
                        if (!string.IsNullOrEmpty(efstaNr)) break;
                        var lineText = line.Text;
                        if (lineText.Contains("EFSTA.NET#"))
                        {
                            // Only spaces are trimmed, and the marker is removed wherever it
                            // occurs, so "EFSTA.NET#" followed by 24 digits leaves just the
                            // digits.
                            efstaNr = lineText.Trim(' ').Replace("EFSTA.NET#", "");
                            break;
                        }
                        foreach (var element in line.Elements)
                        {
                            var elementText = element.Text;

                            if (elementText.Contains("EFSTA.NET#"))
                            {
                                efstaNr = elementText.Trim(' ').Replace("EFSTA.NET#", "");
                                break;
                            }
                        }
                    }
                }

                if (!string.IsNullOrEmpty(efstaNr))
                {
                    // Counts the leading digits; for example "1234…" with 24 digits then "X" gives
                    // index 24 and the substring keeps those 24, while 23 or 25 leading digits are
                    // rejected.
                    int index = 0;
                    for (int j = 0; j < efstaNr.Length; j++)
                    {
                        if (!char.IsDigit(efstaNr[j])) break;
                        index++;
                    }

                    if (index == 24 && efstaNr.Length >= 24)
                    {
                        efstaNr = efstaNr.Substring(0, index);

                        if (Element != null && !isDisposed)
                        {
                            // The callback runs later on the UI thread, so Element and isDisposed
                            // are checked again inside it before the result is delivered.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                try
                                {
                                    if (Element != null && !isDisposed)
                                        Element.ScanResultHandle(efstaNr);
                                }
                                catch (System.Exception ex)
                                {

                                }
                            });
                        }
                    }

                }
            }
            // Every frame that reaches recognition is closed here, on both the match and the
            // no-match path.
            SafeCloseImageProxy(image);
            GC.Collect();
            return;
        }
        /// <summary>
        /// Swallows ObjectDisposedException and ArgumentException from Close, so closing a proxy
        /// that is already released does not stop analysis.
        /// </summary>
        private void SafeCloseImageProxy(IImageProxy proxy)
        {
            try
            {
                if (proxy != null)
                {
                    proxy.Close();
                }
            }
            catch (ObjectDisposedException)
            {

            }
            catch (ArgumentException)
            {

            }
        }
        /// <summary>
        /// Returns a task that the completion listener settles as canceled, with the result, or
        /// with the exception, matching the Firebase Task's final state.
        /// </summary>
        private static System.Threading.Tasks.Task<Java.Lang.Object> ToAwaitableTask(Android.Gms.Tasks.Task task)
        {
            var source = new System.Threading.Tasks.TaskCompletionSource<Java.Lang.Object>();
            var taskSource = new System.Threading.Tasks.TaskCompletionSource<Java.Lang.Object>();
            var continuation = new TaskCompleteListener(source);
            var failureListener = new TaskFailureListener(taskSource);
            task.AddOnCompleteListener(continuation);
            task.AddOnFailureListener(failureListener);
            return source.Task;
        }
    }

    /// <summary>
    /// Bridges an Android Gms Task's completion to a .NET TaskCompletionSource; cancellation is
    /// checked before success, so a canceled task never reports a result.
    /// </summary>
    public class TaskCompleteListener : Java.Lang.Object, Android.Gms.Tasks.IOnCompleteListener
    {
        readonly System.Threading.Tasks.TaskCompletionSource<Java.Lang.Object> taskCompletionSource;

        public TaskCompleteListener(System.Threading.Tasks.TaskCompletionSource<Java.Lang.Object> tcs)
        {
            taskCompletionSource = tcs;
        }

        public void OnComplete(Android.Gms.Tasks.Task task)
        {

            if (task.IsCanceled)
                taskCompletionSource.SetCanceled();
            else if (task.IsSuccessful)
            {
                taskCompletionSource.SetResult(task.Result);

            }
            else
            {
                taskCompletionSource.SetException(task.Exception);

            }

        }
    }
    /// <summary>
    /// Forwards a Gms Task failure as an exception on the TaskCompletionSource it was given.
    /// </summary>
    public class TaskFailureListener : Java.Lang.Object, Android.Gms.Tasks.IOnFailureListener
    {
        readonly System.Threading.Tasks.TaskCompletionSource<Java.Lang.Object> taskCompletionSource;

        public TaskFailureListener(System.Threading.Tasks.TaskCompletionSource<Java.Lang.Object> tcs)
        {
            taskCompletionSource = tcs;
        }

        public void OnFailure(Java.Lang.Exception e)
        {
            taskCompletionSource.SetException(e);
        }
    }
}
