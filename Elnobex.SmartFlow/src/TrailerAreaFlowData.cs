using Elnobex.Mobile.Core;
using Elnobex.SmartFlow.Data.SmartFlow;

namespace Elnobex.SmartFlow
{
    /// <summary>
    /// Shared by the Trailer Area steps: the trailer and tractor attached now and the trailer id
    /// the driver enters to pick up or swap to.
    /// </summary>
    public class TrailerAreaFlowData : ObservableBase
    {
        private Resource _trailer;
        private string _enteredTrailerId;

        public TrailerAreaFlowData(Resource trailer, Resource tractor)
        {
            _trailer = trailer;
            Tractor = tractor;
        }

        /// <summary>
        /// Null when no trailer is attached.
        /// </summary>
        public Resource Trailer
        {
            get => _trailer;
            set
            {
                SetProperty(ref _trailer, value);
                OnPropertyChanged(nameof(HasTrailer));
            }
        }

        public Resource Tractor { get; }

        public bool HasTrailer => Trailer != null;

        public string EnteredTrailerId
        {
            get => _enteredTrailerId;
            set => SetProperty(ref _enteredTrailerId, value);
        }
    }
}
