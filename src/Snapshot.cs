/*
 * Holds everything the form draws in one object, so it can be handed over whole.
 */
namespace Launcher
{
    /// <summary>Everything the form draws, handed over all at once.</summary>
    internal sealed class Snapshot
    {
        public Phase Phase;
        public string Folder;
        public string Installed, Offer;
        public long OfferBytes;
        public bool CanInstall;
        public string Target;
        public bool Paused, WaitingNet, DiskError;
        public int Sending;
        public long SendDone, SendTotal;
        public string SentNote;
        public long Done, Total;
        public double Speed;
        public bool Checking, Offline;

        /// <summary>
        /// A shallow copy. Every field is a value or an immutable string, so the copy stays
        /// unchanged when the original changes.
        /// </summary>
        public Snapshot Copy() { return (Snapshot)MemberwiseClone(); }
    }
}
