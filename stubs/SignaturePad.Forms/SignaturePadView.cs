// Stand-in for SignaturePad.Forms: a signature pad. A touch on the pad (a tap on its caption) draws a
// stroke across it; the pad renders its strokes to a PNG image on request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace SignaturePad.Forms
{
    public enum SignatureImageFormat
    {
        Png
    }

    public class ImageConstructionSettings
    {
        public bool? ShouldCrop { get; set; }

        public Color? BackgroundColor { get; set; }

        public float? StrokeWidth { get; set; }
    }

    public class SignaturePadView : ContentView
    {
        readonly Label _caption = new Label();
        readonly Button _clear = new Button();
        List<List<Point>> _strokes = new List<List<Point>>();

        public SignaturePadView()
        {
            _clear.Clicked += (s, e) => Clear();
            _caption.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => _strokes.Add(new List<Point> { new Point(10, 40), new Point(60, 10), new Point(110, 40) }))
            });
            Content = new StackLayout { Children = { _caption, _clear } };
        }

        public string CaptionText { get => _caption.Text; set => _caption.Text = value; }

        public Color CaptionTextColor { get => _caption.TextColor; set => _caption.TextColor = value; }

        public string ClearText { get => _clear.Text; set => _clear.Text = value; }

        public Color ClearTextColor { get => _clear.TextColor; set => _clear.TextColor = value; }

        public double ClearFontSize { get => _clear.FontSize; set => _clear.FontSize = value; }

        public Color PromptTextColor { get; set; }

        public Color SignatureLineColor { get; set; }

        public Color StrokeColor { get; set; } = Color.Black;

        public float StrokeWidth { get; set; } = 2;

        /// <summary>
        /// The strokes drawn, each the points of one touch from down to up.
        /// </summary>
        public IEnumerable<IEnumerable<Point>> Strokes
        {
            get => _strokes;
            set => _strokes = value?.Select(s => s.ToList()).Where(s => s.Count > 0).ToList() ?? new List<List<Point>>();
        }

        public bool IsBlank => _strokes.Count == 0;

        public void Clear()
        {
            _strokes = new List<List<Point>>();
        }

        public Task<Stream> GetImageStreamAsync(SignatureImageFormat format, ImageConstructionSettings settings)
        {
            var strokeWidth = settings?.StrokeWidth ?? StrokeWidth;
            var background = settings?.BackgroundColor ?? BackgroundColor;
            var pad = (int)Math.Ceiling(strokeWidth);
            var points = _strokes.SelectMany(s => s).ToList();

            double left = 0, top = 0;
            double right = Math.Max(Width, 1), bottom = Math.Max(Height, 1);
            if (points.Count > 0)
            {
                if (settings?.ShouldCrop == true)
                {
                    left = points.Min(p => p.X) - pad;
                    top = points.Min(p => p.Y) - pad;
                    right = bottom = 0;
                }
                right = Math.Max(right, points.Max(p => p.X) + pad);
                bottom = Math.Max(bottom, points.Max(p => p.Y) + pad);
            }

            var image = new PngImage((int)Math.Ceiling(right - left), (int)Math.Ceiling(bottom - top), background);
            foreach (var stroke in _strokes)
            {
                for (var i = 0; i < stroke.Count; i++)
                {
                    var from = stroke[i == 0 ? 0 : i - 1];
                    image.DrawLine(from.X - left, from.Y - top, stroke[i].X - left, stroke[i].Y - top, strokeWidth, StrokeColor);
                }
            }

            Stream stream = new MemoryStream(image.Encode());
            return Task.FromResult(stream);
        }
    }
}
