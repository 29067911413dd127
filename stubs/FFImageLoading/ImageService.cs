// Stand-in for FFImageLoading: the image service that loads and preloads images by path, and its
// shared configuration.
using System.Collections.Generic;
using FFImageLoading.Config;
using FFImageLoading.Work;

namespace FFImageLoading
{
    public class ImageService
    {
        readonly HashSet<string> _preloaded = new HashSet<string>();

        public static ImageService Instance { get; } = new ImageService();

        public Configuration Config { get; private set; } = Configuration.Default;

        /// <summary>
        /// Paths of the images held in the cache after Preload.
        /// </summary>
        public IReadOnlyCollection<string> Preloaded => _preloaded;

        public void Initialize(Configuration configuration)
        {
            Config = configuration;
        }

        /// <summary>
        /// An image compiled into the app package (an Android drawable).
        /// </summary>
        public TaskParameter LoadCompiledResource(string resourceName)
        {
            return new TaskParameter(this, resourceName);
        }

        public TaskParameter LoadFile(string filepath)
        {
            return new TaskParameter(this, filepath);
        }

        internal void AddToCache(string path)
        {
            lock (_preloaded)
                _preloaded.Add(path);
        }
    }
}

namespace FFImageLoading.Config
{
    public class Configuration
    {
        public static Configuration Default { get; } = new Configuration();

        public bool FadeAnimationEnabled { get; set; } = true;

        public bool TransformPlaceholders { get; set; } = true;
    }
}

namespace FFImageLoading.Work
{
    public interface ITransformation
    {
        string Key { get; }
    }

    public interface IDataResolver
    {
    }

    public class TaskParameter
    {
        readonly ImageService _service;

        internal TaskParameter(ImageService service, string path)
        {
            _service = service;
            Path = path;
        }

        public string Path { get; }

        public IDataResolver CustomDataResolver { get; private set; }

        public TaskParameter WithCustomDataResolver(IDataResolver resolver)
        {
            CustomDataResolver = resolver;
            return this;
        }

        /// <summary>
        /// This only records the path, whereas FFImageLoading loads and decodes the image into its
        /// cache.
        /// </summary>
        public void Preload()
        {
            _service.AddToCache(Path);
        }
    }
}
