using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using Solrovan.Practices.Prism.Extender.View;
using Microsoft.Practices.Prism.ViewModel;

namespace Solrovan.Practices.Prism.Extender.ViewModel {
    /// <summary>
    /// Base class for ViewModels with ability of validate model
    /// </summary>
    public abstract class ValidatableViewModel : ViewModel, IDataErrorInfo {
        /// <summary>
        /// Errors by property name; the empty key holds errors not tied to a member.
        /// </summary>
        private readonly Dictionary<String, List<ValidationResult>> _errors = new Dictionary<String, List<ValidationResult>>();

        /// <summary>
        /// Constructor create instance of ViewModel with instance of <see cref="IView"/>
        /// </summary>
        /// <param name="view">Instance for <see cref="IView"/></param>
        protected ValidatableViewModel( IView view ) : base( view ) {
        }

        /// <inheritdoc />
        public string Error {
            // Not used in binding
            get { return null; }
        }

        /// <inheritdoc />
        public string this[string columnName] {
            // Shows only the first error for a property; null means no error.
            get {
                string msgErr = null;

                if( _errors.ContainsKey( columnName ) ) {
                    var rule = _errors[columnName].FirstOrDefault();
                    if( rule != null ) {
                        msgErr = rule.ErrorMessage;
                    }
                }
                return msgErr;
            }
        }

        /// <summary>
        /// Property for indicate current state for model validation
        /// </summary>
        protected bool HasError {
            get { return _errors.Any(); }
        }

        /// <summary>
        /// Method implement model validataion
        /// </summary>
        /// <returns>Validation result</returns>
        protected bool Validate() {
            // Starts from a clean slate so errors that no longer hold disappear.
            if( _errors.Any() )
                _errors.Clear();

            var results = new List<ValidationResult>();
            var context = new ValidationContext( this, null, null );

            // The true flag runs all attributes, not only Required.
            Validator.TryValidateObject( this, context, results, true );

            if( results.Any() ) {
                foreach( var result in results ) {
                    // Errors with no member are filed under the empty string so they still count
                    // for HasError.
                    var memberNames = result.MemberNames.Any() ? result.MemberNames : new[] { string.Empty };
                    foreach( var property in memberNames ) {
                        // add to dictionary _errors, if current property haven't any error
                        if( !_errors.ContainsKey( property ) ) {
                            // A property's first error also raises PropertyChanged so the UI reads it.
                            _errors.Add( property, new List<ValidationResult> { result } );
                            RaisePropertyChanged( property );
                        } else {
                            // add new error
                            _errors[property].Add( result );
                            // and sen event for notify UI
                            RaisePropertyChanged( property );
                        }
                    }
                }
                // Returns true only when every rule passes.
                return false;
            } else {
                return true;
            }
        }

        /// <summary>
        /// Protecte method for validation by <see cref="ValidationContext"/> context
        /// </summary>
        /// <param name="value"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        protected bool ValidateProperty( object value, string propertyName ) {
            // Validates one value against the attributes of the named property, replacing any
            // earlier errors for it.
            if( string.IsNullOrEmpty( propertyName ) ) {
                throw new ArgumentException( "The argument propertyName must no be a null or empty" );
            }

            var context = new ValidationContext( this, null, null );
            context.MemberName = propertyName;

            var results = new List<ValidationResult>();
            bool result = Validator.TryValidateProperty( value, context, results );

            if( !result ) {
                _errors[propertyName] = results;
                return false;
            }

            _errors.Remove( propertyName );
            return true;
        }

        /// <inheritdoc/>
        protected bool ValidateProperty<T>( object value, System.Linq.Expressions.Expression<Func<T>> propertyExpression ) {
            return ValidateProperty( value,
                PropertySupport.ExtractPropertyName( propertyExpression ) );
        }

        /// <summary>
        /// Protected method SetPropertyAndValidate perform validation for property by its  name
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="field"></param>
        /// <param name="value"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        protected bool SetPropertyAndValidate<T>( ref T field, T value, string propertyName ) {
            if( string.IsNullOrEmpty( propertyName ) ) {
                throw new ArgumentNullException( "The argument propertyName must not be null or empty" );
            }

            // Returns true when the value changed and passed validation, and false when unchanged
            // or invalid; an unchanged value is not revalidated.
            bool hasError = false;
            if( SetProperty( ref field, value, propertyName ) ) {
                hasError = ValidateProperty( value, propertyName );
            }
            return hasError;
        }

        /// <summary>
        /// Protected method SetPropertyAndValidate perform validation for property by its  name, using expression
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="field"></param>
        /// <param name="value"></param>
        /// <param name="propertyExpression"></param>
        /// <returns></returns>
        protected bool SetPropertyAndValidate<T>( ref T field, T value,
                                                  System.Linq.Expressions.Expression<Func<T>> propertyExpression ) {
            return SetPropertyAndValidate( ref field, value,
                PropertySupport.ExtractPropertyName( propertyExpression ) );
        }
    }
}
