// Stand-in for Plugin.Media: the camera. The host supplies the picture taken (CameraCapture);
// without a host there is no camera. The picture is saved as the file the options name.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        static readonly Lazy<IMedia> Implementation = new Lazy<IMedia>(() => new MediaImplementation());

        public static IMedia Current => Implementation.Value;

        /// <summary>
        /// Set by the host: takes a picture with the options given and returns its bytes, or null
        /// when the user cancels.
        /// </summary>
        public static Func<StoreCameraMediaOptions, Task<Stream>> CameraCapture { get; set; }
    }

    class MediaImplementation : IMedia
    {
        public bool IsCameraAvailable => CrossMedia.CameraCapture != null;

        public bool IsTakePhotoSupported => CrossMedia.CameraCapture != null;

        public Task<bool> Initialize()
        {
            return Task.FromResult(true);
        }

        public async Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            if (!IsCameraAvailable)
                throw new NotSupportedException("No camera available.");

            using (var picture = await CrossMedia.CameraCapture(options))
            {
                if (picture == null)
                    return null;

                var directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Pictures", options.Directory ?? string.Empty);
                Directory.CreateDirectory(directory);

                // As on the phone, a name already taken gets a number added.
                var name = Path.GetFileNameWithoutExtension(options.Name ?? "IMG.jpg");
                var extension = Path.GetExtension(options.Name ?? "IMG.jpg");
                var path = Path.Combine(directory, name + extension);
                for (var i = 1; File.Exists(path); i++)
                    path = Path.Combine(directory, $"{name}_{i}{extension}");

                using (var file = File.Create(path))
                    await picture.CopyToAsync(file);

                return new MediaFile(path);
            }
        }
    }
}

namespace Plugin.Media.Abstractions
{
    public enum CameraDevice
    {
        Rear
    }

    public class StoreCameraMediaOptions
    {
        public string Directory { get; set; }

        public string Name { get; set; }

        public int CompressionQuality { get; set; } = 100;

        public CameraDevice DefaultCamera { get; set; }
    }

    public class MediaFile
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }

    public class MediaPermissionException : Exception
    {
        public MediaPermissionException(string message) : base(message)
        {
        }
    }

    public interface IMedia
    {
        bool IsCameraAvailable { get; }

        bool IsTakePhotoSupported { get; }

        Task<bool> Initialize();

        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
    }
}
