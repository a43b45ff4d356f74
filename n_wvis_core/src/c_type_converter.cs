/*
 * Lets a type descriptor expand an object into its parts while showing no text for it. Any value
 * converts to an empty string, and GetProperties supplies the child properties. Arrays and
 * ArrayList values expand into one numbered property per element. Each element property is held by
 * a nested descriptor that carries the element itself and names this converter again, so nested
 * collections expand the same way. Other values expand into their own browsable properties.
 */
namespace n_wvis_core {
	public class c_type_converter : System.ComponentModel.TypeConverter {
		public override bool CanConvertTo( System.ComponentModel.ITypeDescriptorContext context, System.Type destinationType ) {
			if( destinationType == typeof( string ) ) {
				return true;
			}
			return base.CanConvertTo( context, destinationType );
		}

		public override object ConvertTo( System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType ) {
			if( destinationType == typeof( string ) ) {
				// The text is empty whatever the value holds, so only the expanded children carry
				// information.
				return "";
			}
			return base.ConvertTo( context, culture, value, destinationType );
		}

		public override bool GetPropertiesSupported( System.ComponentModel.ITypeDescriptorContext context ) {
			return true;
		}

		public override System.ComponentModel.PropertyDescriptorCollection GetProperties( System.ComponentModel.ITypeDescriptorContext context, object value, System.Attribute[] attributes ) {
			System.ComponentModel.PropertyDescriptorCollection returnCol = new System.ComponentModel.PropertyDescriptorCollection( null );
			// The ArrayList test compares only the simple type name, so any type named ArrayList
			// takes this branch.
			if( value.GetType().IsArray || value.GetType().Name.Equals( "ArrayList" ) ) {
				//Implementierung fuer ArrayList ohne Reflection!
				System.ComponentModel.PropertyDescriptor myDescriptor;
				// Numbering starts at 1, so a three-element array yields ArrayElement1,
				// ArrayElement2 and ArrayElement3.
				int counter = 1;
				foreach( object myElement in ( System.Collections.IEnumerable )value ) {
					// A null element has no type of its own and is shown as an empty object.
					System.Type myType = myElement == null ? typeof( object ) : myElement.GetType();
					string myElementName = "ArrayElement" + counter;
					System.Attribute[] myAttributes = {
				                                             new System.ComponentModel.BrowsableAttribute( true ),
				                                             new System.ComponentModel.DescriptionAttribute( "Nested Array-Element nr. " + counter ),
				                                             new System.ComponentModel.TypeConverterAttribute( typeof( n_wvis_core.c_type_converter ) )
			                                             };

					// The element's type serves as both component and property type, and the
					// descriptor keeps the element itself, so GetValue returns it whatever
					// component is passed.
					myDescriptor = new c_my_prop_impl( myType , myElementName , myAttributes , myElement );
					returnCol.Add( myDescriptor );
					counter++;
				}
			}
			else //this means, value is not an array and not an ArrayList. ( it can be anything as obj )
			{	
				foreach( System.ComponentModel.PropertyDescriptor myDescriptor in System.ComponentModel.TypeDescriptor.GetProperties( value ) ) {
					if( myDescriptor.IsBrowsable ) {
						returnCol.Add( myDescriptor );
					}
				}
			}		
			return returnCol;

		}




		private class c_my_prop_impl : System.ComponentModel.TypeConverter.SimplePropertyDescriptor
		{
			private object MyCore;

			public c_my_prop_impl( System.Type BindingType , string name , System.Attribute[] attr ,
			                      object Core )
				: base( BindingType , name , BindingType , attr )
			{
				this.MyCore = Core;
			}


			public override object GetValue( object component )
			{
				return this.MyCore;
			}


			/// <summary>
			/// Replaces only the value held by this descriptor.
			/// </summary>
			public override void SetValue( object component , object value )
			{
				this.MyCore = value;
			}
		}
	
	}
}
