/*
 * Three feedback kinds; None is zero, the default value.
 */
namespace Selnomex.Tara.BSInterface.DTOs
{
    public enum FeedbackTypeList
    {
        None,
        Rating,
        Bullet
    }
}
