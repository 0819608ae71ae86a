/// <summary>
/// Native Review Request
/// Cross Platform Stub
/// </summary>

public class NativeReviewRequest
{

    /// <summary>
    /// Does nothing on every platform; no review prompt is shown.
    /// </summary>
    public static void RequestReview ()
    {
        
    }
}
