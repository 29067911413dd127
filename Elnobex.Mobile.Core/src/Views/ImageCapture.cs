/*
 * Shows an image bound two-way through ImagePath, with a take-photo button below it. The button
 * resolves the media plugin from the IoC container, takes a rear-camera photo at
 * ImageCompressionQuality, and writes the file path back to ImagePath. The property-changed
 * callback then loads that path into the image.
 */
using System;
using System.Threading.Tasks;
using Elnobex.Mobile.Core.Resources;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Plugin.Media.Abstractions;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Views
{
    /// <summary>
    /// Shows the photo at ImagePath and a button that takes a new one with the camera, setting
    /// ImagePath to the new photo's file.
    /// </summary>
    public class ImageCapture : ContentView
    {
        public static readonly BindableProperty ImagePathProperty = BindableProperty.Create(
            nameof(ImagePath), typeof(string), typeof(ImageCapture), null, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((ImageCapture)bindable)._image.Source = (string)newValue);

        private readonly Image _image;

        public ImageCapture()
        {
            _image = new Image { Aspect = Aspect.AspectFit };

            var takePhotoButton = new Button { Text = Strings.TakePhoto };
            // TakePhotoAsync catches and logs its own exceptions, because nothing can catch an
            // exception that escapes this async event handler.
            takePhotoButton.Clicked += async (sender, args) => await TakePhotoAsync();

            Content = new StackLayout { Children = { _image, takePhotoButton } };
        }

        public string ImagePath
        {
            get => (string)GetValue(ImagePathProperty);
            set => SetValue(ImagePathProperty, value);
        }

        public int ImageCompressionQuality { get; set; } = 100;

        private async Task TakePhotoAsync()
        {
            try
            {
                var media = IoC.ServiceLocator.Resolve<IMedia>();
                // Gives up without a message when the plugin fails to initialise or the device
                // lacks a camera or photo support.
                if (!await media.Initialize() || !media.IsCameraAvailable || !media.IsTakePhotoSupported)
                {
                    return;
                }

                // The quality is read when the button is tapped, so a change to
                // ImageCompressionQuality affects the next photo only.
                var file = await media.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    Directory = "ImageCapture",
                    Name = "image.jpg",
                    CompressionQuality = ImageCompressionQuality,
                    DefaultCamera = CameraDevice.Rear
                });

                // A null file means the camera was cancelled; the photo held is kept.
                if (file != null)
                {
                    ImagePath = file.Path;
                }
            }
            catch (Exception ex)
            {
                IoC.ServiceLocator.Resolve<ILogger>().LogException(LogLevel.Error, ex);
            }
        }
    }
}
