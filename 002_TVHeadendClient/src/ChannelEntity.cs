/*
 * Holds a channel's name and key as settable string properties.
 */
namespace TVHeadendClient
{
    public class ChannelEntity
    {
        public string Name { get; set; }
        public string Key { get; set; }
    }
}
