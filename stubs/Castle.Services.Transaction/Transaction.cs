// Stand-in for Castle.Services.Transaction: the attributes that mark transactional components and
// methods. No transaction facility is registered here, so they only mark.
using System;

namespace Castle.Services.Transaction
{
    public enum TransactionMode
    {
        Requires,
        RequiresNew
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionalAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute() : this(TransactionMode.Requires) { }

        public TransactionAttribute(TransactionMode mode)
        {
            TransactionMode = mode;
        }

        public TransactionMode TransactionMode { get; private set; }
    }
}
