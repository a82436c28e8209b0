/*
 * Two-valued choice between a single-channel and a multi-channel display.
 */
namespace VALDATO
{
    internal enum InitDisplayType
    {
        SingleChannel,
        MultiChannels
    }
}
