/*
 * Holds a success flag and an optional message, which only the constructor sets.
 */
namespace Selnomex.Tara.OfficeService.ViewModel
{
    public class ActionResult
    {
        public bool Success { get; private set; }
        public string Message { get; private set; }
        public ActionResult(bool success, string message)
        {
            Success = success;
            Message = message;
        }
    }
}
