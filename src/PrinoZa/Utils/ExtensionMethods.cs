/*
 * Maps between the consumer's currency symbol position and the MPP enum by an offset of one, with
 * NotSpecified falling back to Before.
 */
using Velvario.MPPPCL.Mpp;

namespace PrinoZa.Utils.ExtensionMethods
{
    public static class ExtensionMethods
    {
        public static SymbolPositionEnum ToMPPSymbolPosition(this ProjectConsumer.CurrencySymbolPosition position)
        {
            // Relies on both enums listing positions in the same order, the consumer's values one
            // higher.
            return position == ProjectConsumer.CurrencySymbolPosition.NotSpecified ? SymbolPositionEnum.Before : (SymbolPositionEnum)(position - 1);
        }

        public static ProjectConsumer.CurrencySymbolPosition ToCSOMSymbolPosition(this SymbolPositionEnum position)
        {
            return (ProjectConsumer.CurrencySymbolPosition)(position + 1);
        }
    }
}
