/*
 * Small generic wrappers that each carry one value as a request body; the class decides the
 * property name and T only the value's type.
 */
namespace MelviRix.Entities.ApiServices.Authorization
{
    /// <summary>
    /// Single-value request bodies; each serializes to a one-property object whose name says what
    /// the value is.
    /// </summary>
    public class ApiStringQueueEntity<T>
    {
        public ApiStringQueueEntity(T userName) { UserName = userName; }
        public T UserName { get; set; }
    }

    /// <summary>
    /// Number, Identifier, Token and Password follow the same pattern: the name is fixed by the
    /// class, so choosing the wrong wrapper sends the value under the wrong name.
    /// </summary>
    public class ApiNumericQueueEntity<T>
    {
        public ApiNumericQueueEntity(T number) { Number = number; }
        public T Number { get; set; }
    }

    public class ApiIdentifierQueueEntity<T>
    {
        public ApiIdentifierQueueEntity(T identifier) { Identifier = identifier; }
        public T Identifier { get; set; }
    }

    public class ApiTokenQueueEntity<T>
    {
        public ApiTokenQueueEntity(T token) { Token = token; }
        public T Token { get; set; }
    }

    public class ApiPasswordQueueEntity<T>
    {
        public ApiPasswordQueueEntity(T password) { Password = password; }
        public T Password { get; set; }
    }
}
