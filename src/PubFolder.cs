/*
 * Marks a publishing-tree item as a folder by setting its Type in the constructor, gives its table
 * description and sets no defaults.
 */
namespace PSAdmin
{
    /// <summary>
    /// Folder of the publishing tree
    /// </summary>
    public class PubFolder : PubItem
    {
        public PubFolder()
            : base()
        {
            Type = RASPubObjects.Folder;
        }

        internal override string GetObjectTableDesc()
        {
            return "Published Folder";
        }

        internal override void LoadDefaultSetings()
        {
        }
    }
}
