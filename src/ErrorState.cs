/// <summary>
/// Client error codes from 100000 up; the HTTP callbacks pass NETWORK_FAILED to
/// CommonUtils.ShowTips on a null reply.
/// </summary>
public class ErrorState
{
    public const int ACCOUNT_PWD_EMPTY = 100000;
    public const int ACCOUNT_CONTENT_ERROR = 100001;
    public const int PWD_CONTENT_ERROR = 100002;
    public const int PWD_DISMATCH = 100003;
    public const int NETWORK_FAILED = 100004;
    public const int TYPEIN_ACC_PWD = 100005;
    public const int ROLE_NAME_EMPTY = 100006;
}
