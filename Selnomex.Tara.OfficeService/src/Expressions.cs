using System;
using System.Linq.Expressions;

namespace Selnomex.Tara.OfficeService
{
    /// <summary>
    /// Names of members taken from lambda expressions, so data bindings name their properties
    /// without string literals.
    /// </summary>
    public static class Expressions
    {
        /// <summary>
        /// For example, () => this.ViewModel.Title gives "Title". An expression that is not a
        /// member access throws.
        /// </summary>
        public static string PropertyNameOf<T>(Expression<Func<T>> expression)
        {
            if (!(expression.Body is MemberExpression member))
            {
                throw new ArgumentException("The expression must be a member access: " + expression, nameof(expression));
            }
            return member.Member.Name;
        }
    }
}
