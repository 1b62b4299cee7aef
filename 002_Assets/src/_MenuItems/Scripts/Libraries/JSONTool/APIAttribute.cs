/*
 * Property attributes that mark a field as required or optional and give its default value. Others
 * list values to ignore or reject, or give the name under which the field is sent as form field or
 * binary data. Each one only keeps its constructor arguments in readonly fields and adds no
 * behaviour. The data attributes throw ArgumentException when a field name, file name or MIME type
 * is null or empty, so an attribute that was built always has all of these set.
 */
using UnityEngine;
using System;
using LitJson;

namespace Valtelor
{
	[AttributeUsage(AttributeTargets.Property)]
	public class Required : Attribute
	{
		public Required()
		{

		}
	}

	[AttributeUsage( AttributeTargets.Property )]
	public class Optional : Attribute
	{
		public	readonly	object	DefaultValue = null;

		public Optional()
		{
			// The no-argument form stores a new object, not null. That instance is equal by
			// reference only to itself, so it stays distinct from an explicit Optional(null).
			this.DefaultValue = new object();
		}

		public Optional(object defaultValue)
		{
			this.DefaultValue = defaultValue;
		}
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class IgnoreOnValues : Attribute
	{
		public readonly object[] IgnoreValues = null;

		public IgnoreOnValues( params object[] _Value)
		{
			// A bare null argument arrives as a null array. It is replaced by a one-element array
			// that holds null, so IgnoreValues is never null and null itself becomes a listed
			// value; a call with no arguments gives an empty array.
			if(_Value == null){
				_Value = new object[]{_Value};
			}
			IgnoreValues = _Value;
		}
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class DefaultValue : Attribute
	{
		public readonly object Value = null;

		public DefaultValue(object defaultValue)
		{
			Value = defaultValue;
		}
	}

	[AttributeUsage( AttributeTargets.Property )]
	public abstract class FieldValidation : Attribute
	{
		public readonly object[] InvalidValues = null;
		
		public FieldValidation(params object[] _Values)
		{
			// Same handling as IgnoreOnValues: a bare null becomes a single null entry, so
			// InvalidValues is never null.
			if(_Values == null){
				_Values = new object[]{_Values};
			}
			InvalidValues = _Values;
		}

	}

	[AttributeUsage( AttributeTargets.Property )]
	public class FieldRequiresValidation : FieldValidation
	{
		public FieldRequiresValidation( params object[] _Values) : base(_Values)
		{
			
		}
	}

	

	[AttributeUsage( AttributeTargets.Property )]
	public abstract class DataAttribute : Attribute
	{
		public readonly string FieldName = string.Empty;

		public DataAttribute(string fieldName)
		{
			if(string.IsNullOrEmpty(fieldName)){
				throw new ArgumentException("Cannot be null or empty string", "fieldName");
			}
			FieldName = fieldName;
		}
	}

	[AttributeUsage( AttributeTargets.Property )]
	public class FieldDataAttribute : DataAttribute
	{
		public FieldDataAttribute(string fieldName) : base(fieldName)
		{

		}	
	}

	[AttributeUsage( AttributeTargets.Property )]
	public class BinaryDataAttribute : DataAttribute
	{
		public readonly string FileName = string.Empty;
		public readonly string MIMEType = string.Empty;

		public BinaryDataAttribute(string fieldName, string fileName, string mimeType) : base(fieldName)
		{
			// The file name is checked before the MIME type, so when both are empty the exception
			// names fileName.
			if(string.IsNullOrEmpty(fileName)){
				throw new ArgumentException("Cannot be null or empty string", "fileName");
			}
			FileName = fileName;

			if(string.IsNullOrEmpty(mimeType)){
				throw new ArgumentException("Cannot be null or empty string", "mimeType");
			}
			MIMEType = mimeType;


		}

	}
	
	[AttributeUsage(AttributeTargets.Property)]
	public class RequiresSecondarValidationAttribute : FieldValidation
	{
		public readonly string secondaryProperty = string.Empty;
		public readonly object[] checkValues = null;

		public RequiresSecondarValidationAttribute(string property, object[] propertyInvalidValues, params object[] _CheckValues) : base(propertyInvalidValues)
		{
			secondaryProperty = property;
			// An empty or missing check list is stored as null, so checkValues is either null or
			// holds at least one value.
			if(_CheckValues == null || _CheckValues.Length == 0) _CheckValues = null;
			checkValues = _CheckValues;

		}
	}
}
