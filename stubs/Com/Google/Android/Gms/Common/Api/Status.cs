// Stand-in of the Google Play services status type, which src/Com/.../Result.cs returns.
// Nothing calls it, so it is empty.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }
}
