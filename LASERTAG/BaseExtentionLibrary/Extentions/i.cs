namespace BaseExtentionLibrary.Extentions
{
    /// <summary>
    /// Обёртка значения (поля запроса Graph API)
    /// </summary>
    public class i<T>
    {
        /// <summary>
        /// Set only in the constructor, so the wrapped value does not change afterwards.
        /// </summary>
        public T Value { get; private set; }

        public i(T value)
        {
            Value = value;
        }
    }
}
