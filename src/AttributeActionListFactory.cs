using NationalInstruments.InstrumentFramework.Internal;

namespace NationalInstruments.InstrumentFramework
{
	/// <summary>
	/// Provides methods that create attributes and attribute action list for specialized InstrumentFramework usage.
	/// </summary>
	public static class AttributeActionListFactory
	{
		/// <summary>
		/// Creates a new attribute action list that can be used by model session attributes.
		/// Do not inherit <see cref="IModelAttributeActionList"/> in plugins but use the 
		/// <see cref="AttributeActionListFactory"/> class and call the method <see cref="CreateModelAttributeActionList()"/>
		/// Before create a new instance.
		/// </summary>
		/// 
		/// <returns>A new attribute action list that can be used by model session attributes.</returns>
		public static IModelAttributeActionList CreateModelAttributeActionList()
		{
			// A fresh list per call, so attributes that should share one list must be given the
			// same returned instance.
			return new ModelAttributeActionList();
		}

		/// <summary>
		/// Creates a new attribute action list that can be used by viewModel session attributes.
		/// Do not inherit <see cref="IViewModelAttributeActionList"/> in plugins but use the 
		/// <see cref="AttributeActionListFactory"/> class and call the method <see cref="CreateViewModelAttributeActionList()"/>
		/// Before create a new instance.
		/// </summary>
		/// 
		/// <returns>A new attribute action list that can be used by viewModel session attributes.</returns>
		public static IViewModelAttributeActionList CreateViewModelAttributeActionList()
		{
			// Same as the model overload: each call returns an independent list with no
			// notification delegate set.
			return new ViewModelAttributeActionList();
		}

		/// <summary>
		/// Creates a new attribute action list that can be used by model session attributes.
		/// In the additional plugin initialization logic a custom delegate <see cref="NotifyPropertyChangedDelegate"/> for attribute notification is provided.
		/// Do not inherit <see cref="IModelAttributeActionList"/> in plugins but use the 
		/// <see cref="AttributeActionListFactory"/> class and call the method <see cref="CreateModelAttributeActionList()"/>
		/// Before create a new instance.
		/// </summary>
		/// <param name="notifyPropertyChanged">A custom delegate for attribute notification.</param>
		/// 
		/// <returns>A new attribute action list that can be used by model session attributes.</returns>
		public static IModelAttributeActionList CreateModelAttributeActionList(NotifyPropertyChangedDelegate notifyPropertyChanged)
		{
			// The delegate is assigned after construction through the initializer; a null argument
			// leaves the property null just like the parameterless overload.
			return new ModelAttributeActionList
			{
				NotifyPropertyChanged = notifyPropertyChanged
			};
		}

		/// <summary>
		/// Creates a new attribute action list that can be used by viewModel session attributes.
		/// In the additional plugin initialization logic a custom delegate <see cref="NotifyPropertyChangedDelegate"/> for attribute notification is provided.
		/// Do not inherit <see cref="IViewModelAttributeActionList"/> in plugins but use the 
		/// <see cref="AttributeActionListFactory"/> class and call the method <see cref="CreateViewModelAttributeActionList()"/>
		/// Before create a new instance.
		/// </summary>
		/// <param name="notifyPropertyChanged">A custom delegate for attribute notification.</param>
		/// 
		/// <returns>A new attribute action list that can be used by viewModel session attributes.</returns>
		public static IViewModelAttributeActionList CreateViewModelAttributeActionList(NotifyPropertyChangedDelegate notifyPropertyChanged)
		{
			// The view-model counterpart of the delegate overload; the delegate is stored on the
			// list and not invoked here.
			return new ViewModelAttributeActionList
			{
				NotifyPropertyChanged = notifyPropertyChanged
			};
		}
	}
}
