/*
 * Wraps one content view so it can be zoomed with a pinch and moved with a pan. Scale and offsets
 * live in fields that the gesture handlers and the reset paths all read and write. On the first
 * layout with a real width, the content is scaled to fit the container width. A bindable flag, a
 * public method and a MessagingCenter message each reset the offsets and zoom state. A pinch
 * anchors the content at its top-left, keeps currentScale between 1 and 5 and shifts it so the
 * pinch point stays in place; a pan moves it only once zoomed, and each gesture stores its offsets
 * only on Completed.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace evdetro.Views
{
    public class PinchToZoomContainer : ContentView
    {
        /// <summary>
        /// Defaults to false with a one-way binding mode. Only assigning the CLR Ini property runs
        /// the reset in its setter, because a value pushed by a binding goes directly to SetValue
        /// and skips it.
        /// </summary>
        public static readonly BindableProperty IniProperty =
           BindableProperty.Create(
                "Ini", 
                typeof(bool), 
                typeof(PinchToZoomContainer), 
                false,BindingMode.OneWay);
        public bool Ini
        {
            get
            {
                return (bool)GetValue(IniProperty);
            }
            set
            {
                SetValue(IniProperty, value);
                // Clears the zoom state and offsets, then fits the content width to the container:
                // a 360-wide container with 720-wide content gives Scale 0.5. currentScale stays 1
                // after this, so panning is ignored until a pinch.
                Инициализировать();
                Content.Scale = Width / Content.Width;
                Content.TranslationX = xOffset;
                Content.TranslationY = yOffset;
            }
        }
        /// <summary>
        /// Zoom factor built up by pinching and held between 1 and 5; while it equals 1, pan
        /// gestures are ignored.
        /// </summary>
        private double currentScale = 1;
        /// <summary>
        /// Content.Scale at the start of the current pinch, used to weight each incremental pinch
        /// step.
        /// </summary>
        private double startScale = 1;
        /// <summary>
        /// Stored translation, changed only when a gesture completes or on reset; running gestures
        /// add to it without changing it.
        /// </summary>
        private double xOffset = 0;
        private double yOffset = 0;
        private double ScreenWidth;
        private double ScreenHeight;
        /// <summary>
        /// Set once a layout pass with a real width has fitted the content, so later size changes
        /// keep the user's zoom.
        /// </summary>
        private bool ВторойЗапуск = false;
        /// <summary>
        /// These setters write the field and apply it to Content at once; currentScale is left
        /// unchanged.
        /// </summary>
        public double StartScale
        {
            get => startScale;
            set {startScale = value; Content.Scale = startScale; }
        }
        public double XOffset
        {
            get => xOffset;
            set { xOffset = value; Content.TranslationX = xOffset; }
        }
        public double YOffset
        {
            get => yOffset;
            set { yOffset = value; Content.TranslationY = yOffset; }
        }
        
        protected override void ChangeVisualState()
        {
            
            base.ChangeVisualState();
        }
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            if (!ВторойЗапуск)
                try
                {
                    // Fits the content width to the container. A width of -1 leaves the flag
                    // unset, so the next allocation fits again. The empty catch swallows any
                    // failure, such as Content being null.
                    Content.Scale = width / Content.Width;
                    startScale = Content.Scale;
                    xOffset = 0;
                    yOffset = 0;
                  
                    Content.TranslationX = xOffset;
                    Content.TranslationY = yOffset;
                    if(width!=-1)
                    ВторойЗапуск = true;
                }
                catch { }
        }


        Data.Картинка файлСсылка;
        public Data.Картинка ФайлСсылка
        {
            get => файлСсылка;
            set {
                // Only the stored offsets are cleared; the content's current translation stays
                // until the next gesture or reset.
                файлСсылка = value;
                xOffset = 0;
                yOffset = 0;
            }
        }
        /// <summary>
        /// Resets zoom state and moves the content back to its origin but leaves Content.Scale as
        /// it is; both callers set the scale afterwards.
        /// </summary>
        public void Инициализировать()
        {
            currentScale = 1;
            startScale = 1;
            xOffset = 0;
            yOffset = 0;
         
            Content.TranslationX = xOffset;
            Content.TranslationY = yOffset;
        }
        public PinchToZoomContainer()
        {
            // The recognizers are attached to the container itself, so both handlers receive this
            // container as sender and cast it to ContentView.
            var pinchGesture = new PinchGestureRecognizer();
            pinchGesture.PinchUpdated += OnPinchUpdated;
            var panGesture = new PanGestureRecognizer();
            panGesture.PanUpdated += OnPanUpdated;
            GestureRecognizers.Add(panGesture);
            GestureRecognizers.Add(pinchGesture);
            // A Send with a string sender and this message resets every subscribed container, fits
            // its width and makes the fitted scale the new startScale.
            MessagingCenter.Subscribe<string>(this, "IniViewPictury", (sender) => {
                Инициализировать();
                try
                {
                    Content.Scale = Width / Content.Width;
                    startScale = Content.Scale;
                }
                catch
                { }
            });
        }
        private bool активен = false;
        public bool Активен
        {
            get => активен;
            // Raises PropertyChanged so that bindings on Активен see each assignment.
            set { активен = value; OnPropertyChanged("Активен"); }
        }
        private void OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            var s = sender as ContentView;
            ScreenWidth = s.Width;
            ScreenHeight = s.Height;
            // Panning is ignored at base zoom, but the container size has already been recorded
            // for the pinch math.
            if (currentScale == 1)
            {
                return;
            }
            switch (e.StatusType)
            {
                case GestureStatus.Started:
                    // Anchoring at the top-left matches the pinch handler, so translations mean
                    // the same in both gestures.
                    s.Content.AnchorX = 0;
                    s.Content.AnchorY = 0;
                    break;

                case GestureStatus.Running:
                    // TotalX and TotalY are totals since the pan started, so they are added to the
                    // stored offset rather than accumulated: xOffset -100 with TotalX 30 gives
                    // -70.
                    var newOffsetX = xOffset + (e.TotalX);
                    var newOffsetY = yOffset + (e.TotalY);
                    s.Content.TranslationX = newOffsetX;
                    s.Content.TranslationY = newOffsetY;
                    break;

                case GestureStatus.Completed:
                    // Stores the final position so the next pan or pinch starts from it.
                    xOffset = s.Content.TranslationX;
                    yOffset = s.Content.TranslationY;
                    break;
            }
        }
        public void ОбработкаДейстия()
        {
        }

        void ОбработкаДейстия(ContentView s )
        {
            ScreenWidth = s.Width;
            ScreenHeight = s.Height;
            if (ScreenWidth == 0)
                return;
            if (ScreenHeight == 0)
                return;
             xOffset = s.Content.TranslationX;
            yOffset = s.Content.TranslationY;
            var Old_xOffset = xOffset;
            var Old_yOffset = yOffset;
            var width = 0.0;
            var height = 0.0;

            var X = s.Content.X;
            var Y = s.Content.Y;
   
            width = s.Content.Width * currentScale;
            height = s.Content.Height * currentScale;
            if (width >= height)
            {
                if (xOffset > 0) xOffset = 0;
                if (xOffset + width + X < ScreenWidth)
                    xOffset = ScreenWidth - width - X;
                if (height < ScreenHeight)
                {

                    if (yOffset + ScreenHeight / 2 - s.Y < 0)
                        yOffset = -ScreenHeight / 2+s.Y;
                    if (yOffset + height > ScreenHeight / 2 + s.Y)
                        yOffset = ScreenHeight / 2 - height+ s.Y;
                }
                else
                {
                    if (yOffset + ScreenHeight / 2 - s.Y > 0)
                        yOffset = -ScreenHeight / 2+ s.Y;
                    if (yOffset + height < ScreenHeight / 2 + s.Y)
                        yOffset = ScreenHeight / 2 - height+s.Y;


                }
            }
            if (width < height)
            {
                if (yOffset - s.Y > 0) yOffset = s.Y;
                if (yOffset + height + Y < ScreenHeight)
                    yOffset = ScreenHeight - height-Y;
                if (width < ScreenWidth)
                {
                    if (xOffset + ScreenWidth - s.X < 0)
                        xOffset = -ScreenWidth+s.X;
                    if (xOffset + width > ScreenWidth + s.X)
                        xOffset = ScreenWidth - width+s.X;
                    
                }
                
                else
                {
                    if (xOffset > 0)
                        xOffset = 0;
                    if (xOffset + width < ScreenWidth + s.X)
                        xOffset = ScreenWidth - width + s.X;
                   


                }
            }
            if(xOffset!=Old_xOffset)
            s.Content.TranslationX = xOffset;
            if(yOffset !=Old_yOffset)
            s.Content.TranslationY = yOffset;
        }
        private void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            var s = sender as ContentView;
            ScreenWidth = s.Width;
            ScreenHeight = s.Height;
           
            if (e.Status == GestureStatus.Started)
            {
                // Store the current scale factor applied to the wrapped user interface element,
                // and zero the components for the center point of the translate transform.
                startScale = s.Content.Scale;
              

                // With the anchor at the top-left, scaling grows the content right and down, and
                // translation alone keeps the pinch point in place.
                s.Content.AnchorX = 0;
                s.Content.AnchorY = 0;
            }
            if (e.Status == GestureStatus.Running)
            {
                // Calculate the scale factor to be applied.
                currentScale += (e.Scale - 1) * startScale;
                // e.Scale is the change since the previous update, so the step is added. For
                // example, startScale 1, currentScale 2 and e.Scale 1.1 give 2.1, which is then
                // limited to the range 1 to 5.
                currentScale = Math.Max(1, currentScale);
                currentScale = Math.Min(currentScale, 5);
                double renderedX = (s.Content.X + xOffset);
                // Converts the pinch origin from a fraction of the container into a fraction of
                // the content. It subtracts the content's rendered left edge as a fraction of the
                // container width. It then scales by the container width over the content width at
                // startScale; the Y axis is handled the same way.
                double deltaX = renderedX / ScreenWidth;
                double deltaWidth = ScreenWidth / (s.Content.Width * startScale);
                double originX = (e.ScaleOrigin.X - deltaX) * deltaWidth;
                double renderedY = s.Content.Y + yOffset;
                double deltaY = renderedY / ScreenHeight;
                double deltaHeight = ScreenHeight / (s.Content.Height * startScale);
                double originY = (e.ScaleOrigin.Y - deltaY) * deltaHeight;
                // Calculate the transformed element pixel coordinates.
                double targetX = xOffset - (originX * s.Content.Width) * (currentScale - startScale);
                double targetY = yOffset - (originY * s.Content.Height) * (currentScale - startScale);

                // Apply translation based on the change in origin.
                s.Content.TranslationX = targetX.Clamp(-s.Content.Width * (currentScale - 1), 0);
                // With a top-left anchor, content at currentScale is Width*currentScale wide, so
                // translations from -Width*(currentScale-1) to 0 keep it covering its own box. For
                // example, width 300 at scale 2 allows -300 to 0. Clamp comes from
                // Xamarin.Forms.Internals.
                s.Content.TranslationY = targetY.Clamp(-s.Content.Height * (currentScale - 1), 0);

                // Apply scale factor.
                s.Content.Scale = currentScale;
            }
            if (e.Status == GestureStatus.Completed)
            {
                // Store the new translation values.
                xOffset = s.Content.TranslationX;
                // Only the finished pinch updates the stored offsets that later gestures build on.
                yOffset = s.Content.TranslationY;
            }
        }
    }
    
}
