/*
 * Runs a workflow step in which the user photographs items with the device camera and can browse
 * and delete the photos in a carousel. Settings are read from the step's
 * ImageCaptureViewModelConfig before anything else, because the icon state depends on
 * MaximumNumberOfImages. Photo paths on the step are reloaded, and the step's data is then set to
 * this instance's path list. After each capture or delete, SetCarouselViewProperties recomputes
 * the icon enabled and opacity values and the count label. CapturedImages and CapturedImagePaths
 * are parallel lists. Index i in one matches index i in the other, and delete depends on that.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Elnobex.Mobile.CommonPages.Resources;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow;
using Plugin.Media.Abstractions;
using Xamarin.Forms;

namespace Elnobex.Mobile.CommonPages.ViewModels
{
	public class ImageCaptureViewModel : StepViewModelBase
	{
		public ICommand CaptureImageCommand { get; }
		public ICommand DeleteImageCommand { get; }
		/// <summary>
		/// Display images for the carousel, newest first, kept index-aligned with
		/// CapturedImagePaths.
		/// </summary>
		public ObservableCollection<Image> CapturedImages { get => _capturedImages;
			set => SetProperty(ref _capturedImages, value, false); }
		/// <summary>
		/// File paths of the captured photos, in the same order as CapturedImages; this is the list
		/// handed to the step as its data.
		/// </summary>
		public List<string> CapturedImagePaths {get; set;}
		public double CameraIconOpacity { get => _cameraIconOpacity; set => SetProperty(ref _cameraIconOpacity, value, false); }
		public bool IsCameraIconEnabled { get => _isCameraIconEnabled; set => SetProperty(ref _isCameraIconEnabled, value, false); }
		public double BinIconOpacity { get => _binIconOpacity; set => SetProperty(ref _binIconOpacity, value, false); }
		public bool IsBinIconEnabled { get => _isBinIconEnabled; set => SetProperty(ref _isBinIconEnabled, value, false); }
		public bool ShowCapturedImageTotalCount { get => _showCapturedImageTotalCount; set => SetProperty(ref _showCapturedImageTotalCount, value, false); }
		public int MaximumNumberOfImages { get => _maximumNumberOfImages; set => SetProperty(ref _maximumNumberOfImages, value, false); }
		public int ImageCompressionQuality { get => _imageCompressionQuality; set => SetProperty(ref _imageCompressionQuality, value, false); }
		public bool ShowCarouselIndicators { get => _showCarouselIndicators; set => SetProperty(ref _showCarouselIndicators, value, false); }
		public bool ShowCarouselArrows { get => _showCarouselArrows; set => SetProperty(ref _showCarouselArrows, value, false); }
		public Color CarouselIndicatorsTintColour { get => _carouselIndicatorsTintColour; set => SetProperty(ref _carouselIndicatorsTintColour, value, false); }
		public Color CarouselCurrentPageIndicatorColor { get => _carouselCurrentPageIndicatorColor; set => SetProperty(ref _carouselCurrentPageIndicatorColor, value, false); }
		/// <summary>
		/// Zero-based index of the image shown in the carousel; used both for the count label and
		/// to pick which image delete removes.
		/// </summary>
		public int CarouselCurrentSelectedImageNumber { get => _carouselCurrentSelectedImageNumber; set => SetProperty(ref _carouselCurrentSelectedImageNumber, value, false); }
		public string CarouselTotalImageCountString { get => _carouselTotalImageCountString; set => SetProperty(ref _carouselTotalImageCountString, value, false); }

		private readonly Plugin.Media.Abstractions.IMedia _media;
		private ObservableCollection<Image> _capturedImages;
		private double _cameraIconOpacity;
		private bool _isCameraIconEnabled;
		private double _binIconOpacity;
		private bool _isBinIconEnabled;
		private int _maximumNumberOfImages;
		private bool _showCarouselIndicators;
		private bool _showCarouselArrows;
		private Color _carouselIndicatorsTintColour;
		private Color _carouselCurrentPageIndicatorColor;
		private int _carouselCurrentSelectedImageNumber;
		private string _carouselTotalImageCountString;
		private int _imageCompressionQuality;
		private bool _showCapturedImageTotalCount;

		public ImageCaptureViewModel(Step step, ViewModelParameter parms, IMedia media) : base(step, parms)
		{
			// SetConfigs casts Step.Config to ImageCaptureViewModelConfig, so a step configured
			// with another config type fails here with an InvalidCastException.
			_media = media ?? throw new ArgumentNullException(nameof(media));
			SetConfigs();
			Title = step.Title;
			CaptureImageCommand = new Command(async () =>
			{
				await ExecuteCaptureImageCommandAsync();
			});
			DeleteImageCommand = new Command(async () =>
			{
				await ExecuteDeleteImageCommandAsync();
			});
			CapturedImages = new ObservableCollection<Image>();
			CapturedImagePaths = new List<string>();
			// A non-empty path list already on the step means the page is being revisited, so
			// those images are restored. Either way the step is handed this instance's list, so
			// later inserts and removals show up in the step's data without copying.
			if (step.DataSource is List<string> listCapturedImagePaths && listCapturedImagePaths.Count > 0)
				ReloadImages(listCapturedImagePaths);
			step.DataSource = CapturedImagePaths;
			SetCarouselViewProperties();
		}
		/// <summary>
		/// Rebuilds both lists from saved paths in their stored order, so the newest-first order
		/// from earlier captures is kept.
		/// </summary>
		private void ReloadImages(List<string> imagePaths)
		{
			foreach (var imagePath in imagePaths)
			{
				var image = new Image { Source = ImageSource.FromFile(imagePath) };
				CapturedImages.Add(image);
				CapturedImagePaths.Add(imagePath);
			}
		}

		/// <summary>
		/// Called after any change to the image count or the selected index, so the icons and label
		/// match the list.
		/// </summary>
		public void SetCarouselViewProperties()
		{
			SetCameraIconProperties();
			SetBinIconProperties();
			SetCarouselImageCountLabelProperties();
		}

		private void SetCameraIconProperties()
		{
			// Exact equality with the maximum: with the default of 10, the camera is disabled and
			// dimmed to 0.4 once the tenth photo is added, and re-enabled after a delete.
			if (CapturedImages.Count == MaximumNumberOfImages)
			{
				IsCameraIconEnabled = false;
				CameraIconOpacity = 0.4;
			}
			else
			{
				IsCameraIconEnabled = true;
				CameraIconOpacity = 1;
			}
		}

		private void SetCarouselImageCountLabelProperties()
		{
			// The selected index is shifted by one for display. With 3 images and index 0, the
			// format gets 1 and 3. With no images the label is empty.
			CarouselTotalImageCountString = CapturedImages.Count > 0 ? string.Format(Strings.TotalImageCount, CarouselCurrentSelectedImageNumber + 1, CapturedImages.Count) : string.Empty;
		}

		private void SetBinIconProperties()
		{
			// Nothing to delete when the list is empty, so the bin icon is disabled and dimmed.
			if (CapturedImages.Count == 0)
			{
				IsBinIconEnabled = false;
				BinIconOpacity = 0.4;
			}
			else
			{
				IsBinIconEnabled = true;
				BinIconOpacity = 1;
			}
		}

		private void SetConfigs()
		{
			var config = (ImageCaptureViewModelConfig)Step.Config;
			MaximumNumberOfImages = config.MaximumNumberOfImages;
			ShowCarouselIndicators = config.ShowCarouselIndicators;
			ShowCapturedImageTotalCount = config.ShowCapturedImageTotalCount;
			ShowCarouselArrows = config.ShowCarouselArrows;
			CarouselIndicatorsTintColour = config.CarouselIndicatorsTintColour;
			CarouselCurrentPageIndicatorColor = config.CarouselCurrentPageIndicatorColor;
			ImageCompressionQuality = config.ImageCompressionQuality;
		}

		private async Task ExecuteCaptureImageCommandAsync()
		{
			// Drops repeated taps while a capture or its alerts are still running.
			if (IsBusy)
				return;

			try
			{
				IsBusy = true;

				// Initialize is awaited before the availability flags are read. Any failed check
				// shows an alert and returns, and finally still clears IsBusy.
				if (!await _media.Initialize() || !_media.IsCameraAvailable ||
					!_media.IsTakePhotoSupported)
				{
					await AlertService.DisplayOKAlert(
						Strings.TitleError,
						Strings.MessageNoCameraAvailable);
					return;
				}

				// Every capture uses the same directory, file name and rear camera. Compression
				// quality comes from the step config (default 100).
				var file = await _media.TakePhotoAsync(new StoreCameraMediaOptions
				{
					Directory = "ImageCapture",
					Name = "image.jpg",
					CompressionQuality = ImageCompressionQuality,
					DefaultCamera = CameraDevice.Rear,
				});

				// A null result adds nothing and leaves the carousel as it was.
				if (file == null)
					return;

				// Inserting at index 0 in both lists keeps them aligned. Setting the selection to
				// 0 then points the count label and delete at the new photo.
				CapturedImages.Insert(0, new Image { Source = file.Path });
				CapturedImagePaths.Insert(0, file.Path);
				CarouselCurrentSelectedImageNumber = 0;

				SetCarouselViewProperties();
			}
			catch (MediaPermissionException ex)
			{
				Logger.LogMessage(LogLevel.Error, ex.Message);
				await AlertService.DisplayOKAlert(Strings.TitlePermissionRequired, Strings.MessagePermissionRequired);
			}
			catch (Exception ex)
			{
				Logger.LogMessage(LogLevel.Error, ex.Message);
				await AlertService.DisplayOKAlert(Strings.TitleError, ex.Message);
			}
			finally
			{
				IsBusy = false;
			}
		}

		/// <summary>
		/// Asks for confirmation first, then removes the image at the carousel's selected index
		/// from both lists.
		/// </summary>
		private async Task ExecuteDeleteImageCommandAsync()
		{
			if (IsBusy)
				return;

			IsBusy = true;
			if (await AlertService.DisplayYesNoAlert(Strings.TitleDeleteConfirmation, Strings.MessageDeleteImageConfirmation))
			{
				if (CapturedImages.Count > 0)
				{
					// The same index is used in both lists, so the image and its path go together.
					var selectedItem = CapturedImages[CarouselCurrentSelectedImageNumber];
					CapturedImages.Remove(selectedItem);
					CapturedImagePaths.RemoveAt(CarouselCurrentSelectedImageNumber);
					SetCarouselViewProperties();
				}
			}

			IsBusy = false;
		}

		/// <summary>
		/// Defaults when a step supplies no overrides: up to 10 images, compression quality 100,
		/// count label shown, and carousel arrows and indicators hidden.
		/// </summary>
		public class ImageCaptureViewModelConfig : StepConfig
		{
			public ImageCaptureViewModelConfig()
			{
				MaximumNumberOfImages = 10;
				ImageCompressionQuality = 100;
				ShowCapturedImageTotalCount = true;
				ShowCarouselArrows = false;
				ShowCarouselIndicators = false;
				CarouselCurrentPageIndicatorColor = Color.LightBlue;
				CarouselIndicatorsTintColour = Color.LightBlue;
			}

			public int MaximumNumberOfImages { get; set; }
			public int ImageCompressionQuality { get; set; }
			public bool ShowCarouselIndicators { get; set; }
			public bool ShowCarouselArrows { get; set; }
			public bool ShowCapturedImageTotalCount { get; set; }
			public Color CarouselIndicatorsTintColour { get; set; }
			public Color CarouselCurrentPageIndicatorColor { get; set; }
		}
	}
}
