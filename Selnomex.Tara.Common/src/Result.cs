namespace Selnomex.Tara.Common
{
    /// <summary>
    /// This is an immutable result. When only success is given, Entity is default(T) and Message is
    /// null.
    /// </summary>
    public class Result<T>
    {
        public Result(bool success, T entity = default(T), string message=null)
        {
            Success = success;
            Entity = entity;
            Message = message;
        }

        /// <summary>
        ///     Denotes whether or not the request was successful.
        /// </summary>
        public bool Success { get; private set; }

        /// <summary>
        ///     The entity being returned, which may be null.
        /// </summary>
        public T Entity { get; private set; }


        /// <summary>
        ///     An error message that relates to this result.
        /// </summary>
        public string Message { get; private set; }
    }
}
