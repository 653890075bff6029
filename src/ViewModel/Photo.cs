/*
 * Carries a photo's database key and its display name between forms.
 */
namespace DigitalPhotoManagementSystem.ViewModel
{
    public class Photo
    {
        public int PhotoId { get; set; }

        public string PhotoName { get; set; }
    }
}
