namespace Philoctetes.Model
{
    /// <summary>
    /// Risposta di base
    /// </summary>
    public class PostModelResponse
    {
        /// <summary>
        /// Esito
        /// </summary>
        public bool Success { get; set; }
    }
}
