using System.Runtime.CompilerServices;

// 018 MNCCamera builds on this part's MFController classes (DeviceItem, MediaItem, ...), which it
// fills through their internal setters.
[assembly: InternalsVisibleTo("MNCCamera")]
