/*
 * Carries an album's display name between forms.
 */
namespace DigitalPhotoManagementSystem.ViewModel
{
    public class Album
    {
        public string AlbumName { get; set; }
    }
}
