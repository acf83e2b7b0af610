namespace MelviRix.APIService.Request
{
    /// <summary>
    /// Request body carrying one value, sent as {"Value": value}.
    /// </summary>
    public class TestRequestKeyValuePair<T>
    {
        public TestRequestKeyValuePair(T value) { Value = value; }
        public T Value { get; set; }
    }
}
