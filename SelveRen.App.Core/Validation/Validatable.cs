/*
 * Wraps a bindable value with a list of rules and keeps its error messages and validity in step by
 * running each rule on the current value and collecting the messages of failing rules. A field
 * starts valid; edits revalidate only once it is dirty, and any failure marks it dirty.
 */
using System.Collections.Generic;
using System.Linq;
using Prism.Mvvm;

namespace SelveRen.App.Core.Validation
{
    public class Validatable<T> : BindableBase
    {
        private readonly List<IValidationRule<T>> _validations;

        private List<string> _errors;
        private T _value;
        private bool _isValid;
        private bool _isDirty;

        public Validatable()
        {
            IsValid = true;
            Errors = new List<string>();
            _validations = new List<IValidationRule<T>>();
        }

        public IEnumerable<IValidationRule<T>> Validations => _validations;

        public void AddRule(IValidationRule<T> rule, bool firstTime = false)
        {
            // Each rule gets this field as its owner so it can revalidate it. Passing firstTime
            // validates at once, which can show errors before the user edits.
            rule.Owner = this;
            _validations.Add(rule);

            if(firstTime)
            {
                Validate();
            }
        }

        public void RemoveRule(IValidationRule<T> rule)
        {
            _validations.Remove(rule);
            Validate();
        }

        public List<string> Errors
        {
            get { return _errors; }
            set { SetProperty(ref _errors, value); }
        }

        public T Value
        {
            get { return _value; }
            set
            {
                if (SetProperty(ref _value, value)
                        && IsDirty)
                {
                    Validate();
                }
            }
        }

        public bool IsValid
        {
            get { return _isValid; }
            set { SetProperty(ref _isValid, value); }
        }

        public bool IsDirty
        {
            get { return _isDirty; }

            set
            {
                if (SetProperty(ref _isDirty, value))
                {
                    Validate();
                }
            }
        } 

        public bool Validate()
        {
            Errors.Clear();

            var errors = _validations.Where(v => !v.Validate(Value)).Select(v => v.ValidationMessage);

            // A new list is assigned instead of refilling the cleared one, so Errors raises a
            // property change for bindings.
            Errors = errors.ToList();
            IsValid = !Errors.Any();

            if(!IsValid)
            {
                // The first time this flips IsDirty, the setter runs Validate again, so the rules
                // are evaluated twice. Later failures leave IsDirty unchanged.
                IsDirty = true;
            }

            return IsValid;
        }
    }
}
