/*
 * Dialog view model for one selector node. It lets the user pick the selector type, keeps
 * documentation and online-tool strings in step with that type, and validates the selector text.
 * For a newly inserted selector, the data source's document type and the parent selector's type
 * can force RegExp and lock the type choice. Value is checked by actually compiling it as a
 * regular expression or an XPath expression, according to the selected type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.XPath;
using Solrovan;
using Solrovan.Helpers;
using Solrovan.Practices.Prism.Extender.View;
using Microsoft.Practices.Prism.Commands;
using ValueRemoteSource.Client.Model;
using ValueRemoteSource.Client.Properties;

namespace ValueRemoteSource.Client.ViewModel
{
	public class SelectorPropertyDialog : DialogPropertyTreeNode<SelectorPropertyTreeNode>, ISelectorPropertyTreeNode
	{
		#region Constructors

		public SelectorPropertyDialog(IDialogWindow view, SelectorPropertyTreeNode treeNode,
									  DocumentTypeEnum dataSourceType, SelectorTypeEnum? parentSelectorType , IValueContainer rootConfigurationNode)
			: base(view, treeNode, rootConfigurationNode)
		{
			// Only new selectors have their type restricted. When editing, the flag stays false,
			// so the type choice is disabled and the saved type is kept.
			if (State == NodeState.Inserted)
			{
				_selectorTypesIsEnabled = true;

				// Plain text allows only RegExp. XML allows any type unless the parent selector is
				// XPath, in which case RegExp is forced as well. Other document types leave the
				// choice open.
				switch (dataSourceType)
				{
					case DocumentTypeEnum.PlainText:
						_selectorTypesIsEnabled = false;
						TypedTreeNode.SelectedSelectorType = SelectorTypeEnum.RegExp;
						break;
					case DocumentTypeEnum.XML:
						if (parentSelectorType == SelectorTypeEnum.XPath)	// can not you other selectors
						{
							_selectorTypesIsEnabled = false;
							TypedTreeNode.SelectedSelectorType = SelectorTypeEnum.RegExp;
						}
						break;
				}
			}

			// Sets the reference strings for the initial type.
			SelectorTypeSwitcher();
		}

		#endregion

		#region Properties

		public SelectorTypeEnum SelectedSelectorType
		{
			get { return TypedTreeNode.SelectedSelectorType; }
			set
			{
				// Only a real change writes to the model and refreshes the reference strings.
				if (TypedTreeNode.SelectedSelectorType != value)
				{
					TypedTreeNode.SelectedSelectorType = value;
					SelectorTypeSwitcher();
				}
			}
		}

		public Dictionary<SelectorTypeEnum, string> SelectorTypes
		{
			get
			{
				if (_selectorTypes == null)
				{
					// Built once and shared by every instance because the field is static. It maps
					// each enum value to its description.
					_selectorTypes = ((SelectorTypeEnum[])Enum.GetValues(typeof(SelectorTypeEnum))).ToDictionary(o => o, o => o.GetDescription());
				}
				return _selectorTypes;
			}
		}

		private void SelectorTypeSwitcher()
		{
			// Types other than XPath and RegExp leave the previous strings in place.
			switch (TypedTreeNode.SelectedSelectorType)
			{
				case SelectorTypeEnum.XPath:
					Documentation = @"http://msdn.microsoft.com/ru-ru/library/ms256122(v=vs.100).aspx";
					OnlineTool = @"http://www.freeformatter.com/xpath-tester.html";
					break;

				case SelectorTypeEnum.RegExp:
					Documentation = @"http://msdn.microsoft.com/en-us/library/ae5bf541(v=vs.100).aspx";
					OnlineTool = @"http://www.regexr.com/";
					break;
			}
		}

		public bool SelectorTypesIsEnabled
		{
			get { return _selectorTypesIsEnabled; }
		}

		[Required(ErrorMessageResourceType = typeof(Resources), ErrorMessageResourceName = "RequiredField")]
		[CustomValidation(typeof(SelectorPropertyDialog), "CheckValue")]
		public override string Value
		{
			get { return base.Value; }
			set { base.Value = value; }
		}

		public string Documentation
		{
			get { return _documentation; }
			set { SetProperty(ref _documentation, value, () => Documentation); }
		}

		public string OnlineTool
		{
			get { return _onlineTool; }
			set { SetProperty(ref _onlineTool, value, () => OnlineTool); }
		}


		#endregion

		#region Fileds
		private static Dictionary<SelectorTypeEnum, string> _selectorTypes;

		private bool _selectorTypesIsEnabled;
		private string _documentation;
		private string _onlineTool;
		#endregion

		/// <summary>
		/// Validates by trying to build the expression: a Regex for RegExp, or a compiled XPath
		/// expression for XPath. Any exception, including one for null text, is turned into an
		/// error on the validated member carrying the exception's message. For example, "[a-" under
		/// RegExp fails with the Regex parser's message, and other selector types always pass.
		/// </summary>
		public static ValidationResult CheckValue(string value, ValidationContext context)
		{
			var instance = (ISelectorPropertyTreeNode)context.ObjectInstance;
			try
			{
				switch (instance.SelectedSelectorType)
				{
					case SelectorTypeEnum.RegExp:
						var regexp = new Regex(value);
						break;
					case SelectorTypeEnum.XPath:
						var xpathRegex = XPathExpression.Compile(value);
						break;
				}
			}
			catch (Exception e)
			{
				return new ValidationResult(e.Message, new[] { context.MemberName });
			}
			return ValidationResult.Success;
		}

	}
}
