/*
 * Holds the signed-in user's key and name, passed on from Login to Home.
 */
namespace DigitalPhotoManagementSystem.ViewModel
{
    public class User
    {
        public long Id { get; set; }

        public string UserName { get; set; }
    }
}
