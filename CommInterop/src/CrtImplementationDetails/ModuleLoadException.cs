/*
 * Exceptions for a C++ module that fails to load. ModuleLoadExceptionHandlerException carries a
 * second, nested exception beside the primary one in InnerException, keeps it through
 * serialization under the key "NestedException", and prints both in ToString between start and end
 * banners.
 */
namespace CrtImplementationDetails
{
	using System;
	using System.Runtime.Serialization;
	using System.Security;

	[Serializable]
	internal class ModuleLoadException : Exception
	{
		// Fields
		public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

		// Methods
		protected ModuleLoadException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public ModuleLoadException(string message, Exception innerException) : base(message, innerException)
		{
		}

		public ModuleLoadException(string message) : base(message)
		{
		}
	}

	[Serializable]
	internal class ModuleLoadExceptionHandlerException : ModuleLoadException
	{
		// Methods
		protected ModuleLoadExceptionHandlerException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// Reads the key GetObjectData writes; renaming either side breaks the round trip of a
			// serialized exception.
			this.NestedException = (Exception) info.GetValue("NestedException", typeof(Exception));
		}

		public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException) : base(message, innerException)
		{
			this.NestedException = nestedException;
		}

		public override string ToString()
		{
			// A null inner or nested exception prints as an empty section, so both banners always
			// appear.
			string inner = (this.InnerException != null) ? this.InnerException.ToString() : string.Empty;
			string nested = (this.NestedException != null) ? this.NestedException.ToString() : string.Empty;
			object[] args = new object[4];
			args[0] = this.GetType();
			args[1] = (this.Message != null) ? this.Message : string.Empty;
			args[2] = (inner != null) ? inner : string.Empty;
			args[3] = (nested != null) ? nested : string.Empty;
			// Example: message "load failed" with no inner or nested exception gives the type name
			// and message on one line, then two empty banner-wrapped sections.
			return string.Format(formatString, args);
		}

		[SecurityCritical]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			// Stored with the declared type Exception so the deserializing constructor can cast it
			// back.
			info.AddValue("NestedException", this.NestedException, typeof(Exception));
		}

		// Properties
		public Exception NestedException
		{
			get
			{
				return this._nestedException;
			}
			set
			{
				this._nestedException = value;
			}
		}

		// Fields
		private const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";
		private Exception _nestedException;
	}
}
