// Stand-in for the Google Play In-App Review plugin: the game only creates the manager.
namespace Google.Play.Review;

public class ReviewManager
{
    public ReviewManager() { }
}
