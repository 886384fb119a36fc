// Stand-in for the Firebase core SDK: the dependency check runs off-thread and finds everything available.
using System.Threading.Tasks;

namespace Firebase;

public enum DependencyStatus { Available, UnavailableDisabled, UnavailableInvalid, UnavilableMissing, UnavailablePermission, UnavailableUpdating, UnavailableUpdaterequired, UnavailableOther }

public sealed class FirebaseApp
{
    public static Task<DependencyStatus> CheckAndFixDependenciesAsync() => Task.Run(() => DependencyStatus.Available);
}
