// Stand-in for ReactiveUI.Validation: the ValidationRule and IsValid extension methods.
using System;
using System.Linq.Expressions;
using System.Reactive.Linq;
using ReactiveUI.Validation.Contracts;
using ReactiveUI.Validation.Helpers;

namespace ReactiveUI.Validation.Extensions
{
    public static class ValidationExtensions
    {
        /// <summary>A rule on one property: isValid decides, message is shown while it fails.</summary>
        public static IDisposable ValidationRule<TViewModel, TViewModelProp>(
            this TViewModel viewModel,
            Expression<Func<TViewModel, TViewModelProp>> viewModelProperty,
            Func<TViewModelProp, bool> isPropertyValid,
            string message)
            where TViewModel : ReactiveValidationObject<TViewModel>
        {
            var name = (viewModelProperty.Body as MemberExpression)?.Member.Name ?? string.Empty;
            return viewModel.AddRule(name, viewModel.WhenAnyValue(viewModelProperty).Select(v => (isPropertyValid(v), message)));
        }

        /// <summary>A rule over the whole object, fed by an observable of validity.</summary>
        public static IDisposable ValidationRule<TViewModel>(
            this TViewModel viewModel,
            Func<TViewModel, IObservable<bool>> viewModelObservableProperty,
            Func<TViewModel, bool, string> messageFunc)
            where TViewModel : ReactiveValidationObject<TViewModel>
        {
            return viewModel.AddRule(string.Empty, viewModelObservableProperty(viewModel).Select(v => (v, messageFunc(viewModel, v))));
        }

        /// <summary>True while every rule of the view model holds.</summary>
        public static IObservable<bool> IsValid<TViewModel>(this TViewModel viewModel)
            where TViewModel : IValidatableViewModel
        {
            return viewModel.Valid;
        }
    }
}
