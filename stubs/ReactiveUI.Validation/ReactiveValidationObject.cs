// Stand-in for ReactiveUI.Validation: the validating view-model base, its rules and IsValid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using ReactiveUI.Validation.Contracts;

namespace ReactiveUI.Validation.Contracts
{
    /// <summary>A view model that carries validation rules.</summary>
    public interface IValidatableViewModel
    {
        /// <summary>True while every rule holds.</summary>
        IObservable<bool> Valid { get; }
    }
}

namespace ReactiveUI.Validation.Helpers
{
    /// <summary>
    /// Base class whose rules are shown to WPF through INotifyDataErrorInfo.
    /// </summary>
    public abstract class ReactiveValidationObject<TViewModel> : ReactiveObject, IValidatableViewModel, INotifyDataErrorInfo
    {
        private sealed class Rule
        {
            public string Property;
            public bool IsValid = true;
            public string Message;
        }

        private readonly List<Rule> rules = new List<Rule>();
        private readonly BehaviorSubject<bool> valid = new BehaviorSubject<bool>(true);
        private readonly IScheduler scheduler;

        protected ReactiveValidationObject(IScheduler scheduler = null)
        {
            this.scheduler = scheduler;
        }

        /// <summary>
        /// This stands in for ReactiveUI.Validation's IsValid(); the stub has no ValidationContext.
        /// </summary>
        public IObservable<bool> Valid => valid.DistinctUntilChanged();

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public bool HasErrors
        {
            get { lock (rules) return rules.Any(r => !r.IsValid); }
        }

        public IEnumerable GetErrors(string propertyName)
        {
            lock (rules)
            {
                return rules.Where(r => !r.IsValid && (string.IsNullOrEmpty(propertyName) || r.Property == propertyName))
                    .Select(r => r.Message).ToList();
            }
        }

        /// <summary>Adds a rule fed by (valid, message) states for the given property ("" for the whole object).</summary>
        internal IDisposable AddRule(string property, IObservable<(bool isValid, string message)> states)
        {
            var rule = new Rule { Property = property };
            lock (rules) rules.Add(rule);
            if (scheduler != null) states = states.ObserveOn(scheduler);
            var subscription = states.Subscribe(s =>
            {
                lock (rules)
                {
                    rule.IsValid = s.isValid;
                    rule.Message = s.isValid ? null : s.message;
                }
                Update(property);
            });
            return Disposable.Create(() =>
            {
                subscription.Dispose();
                lock (rules) rules.Remove(rule);
                Update(property);
            });
        }

        private void Update(string property)
        {
            bool all;
            lock (rules) all = rules.All(r => r.IsValid);
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(property));
            this.RaisePropertyChanged(nameof(HasErrors));
            valid.OnNext(all);
        }
    }
}
