using System;
using System.ComponentModel;

namespace SelveRen.App.Core.Validation.Rules
{
    public partial class EqualValuesValidationRule<T>: IValidationRule<T>, IDisposable
    {
        /// <summary>
        /// Watches another field so this field is revalidated whenever that field's value changes,
        /// as with a confirmation entry.
        /// </summary>
        private readonly Validatable<T> _objectToCompareTo;

        private bool _disposed;

        public EqualValuesValidationRule(Validatable<T> toCompare)
        {
            _objectToCompareTo = toCompare ?? throw new ArgumentNullException("Object to compare to can't be null");
            // Through this subscription the compared field keeps a reference to this rule until
            // Dispose removes it.
            _objectToCompareTo.PropertyChanged += OnCompareObjectValueChanged;
        }

        public string ValidationMessage { get; set; }

        /// <summary>
        /// Passes when the value equals the compared field's current value.
        /// </summary>
        public bool Validate(T value) => System.Collections.Generic.EqualityComparer<T>.Default.Equals(value, _objectToCompareTo.Value);

        /// <summary>
        /// The original object owner of this validation. For example: A textbox that will
        /// encapsulate a validated string.
        /// </summary>
        public Validatable<T> Owner { get; set; }

        /// <summary>
        /// Call it whenever the rule's object owner is released.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This method unsuscribes for the Comparing object changes.
        /// </summary>
        /// <param name="disposing">flag</param>
        protected virtual void Dispose(bool disposing)
        {
            // Calling Dispose a second time does nothing.
            if(_disposed)
            {
                return;
            }

            if (disposing)
            {
                _objectToCompareTo.PropertyChanged -= OnCompareObjectValueChanged;
            }

            _disposed = true;
        }

        /// <summary>
        /// Revalidates the owner when the value of the compared object changes.
        /// </summary>
        private void OnCompareObjectValueChanged(object sender, PropertyChangedEventArgs e)
        {
            // Revalidation is skipped while this field has no value. Owner must be set before the
            // compared field raises changes.
            if(Owner.Value == null)
            {
                return;
            }

            // Only value changes trigger validation; nameof(Owner.Value) gives "Value", the name
            // the compared field raises.
            if (e.PropertyName == nameof(Owner.Value))
            {
                Owner.Validate();
            }
        }
    }
}
