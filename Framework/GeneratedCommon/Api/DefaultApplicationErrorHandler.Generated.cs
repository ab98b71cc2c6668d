/*
 * Marks serialized error payloads with a four-zero-byte prefix and decodes them back into
 * exceptions. Serialize writes the prefix and then the record through the serializer factory;
 * HasError tests a response for that prefix, and ToException skips the prefix, deserializes an
 * ApplicationError and wraps it with ToException.
 */
using System;
using System.IO;
using GeneratedCommon;
using GeneratedCommon.Serialization;

namespace GeneratedCommon.Api
{
	/// <remarks>
	/// This is auto-generated code.
	/// </remarks>
	public partial class DefaultApplicationErrorHandler : global::GeneratedCommon.Api.ApplicationErrorHandler
	{
		readonly global::GeneratedCommon.Serialization.ISerializerFactory _factory;

		public DefaultApplicationErrorHandler(global::GeneratedCommon.Serialization.ISerializerFactory factory, Func<ConfirmRetryArg, System.Threading.Tasks.Task<bool>> confirmRetryAsync)
			: base(null, null, confirmRetryAsync)
		{
			_factory = factory;
		}

		public void Serialize(global::GeneratedCommon.Api.ApplicationError error, System.IO.Stream writeStream) => Serialize(error, _factory, writeStream);

		public static void Serialize(ApplicationError error, ISerializerFactory factory, System.IO.Stream writeStream)
		{
			writeStream.WriteByte(0);
			writeStream.WriteByte(0);
			writeStream.WriteByte(0);
			writeStream.WriteByte(0);
			factory.Serialize(error, writeStream);
		}

		/// <summary>
		/// A response shorter than four bytes is never an error; any response starting with four
		/// zero bytes is, whatever follows, so normal payloads must not begin that way.
		/// </summary>
		public override bool HasError(byte[] response) => response.Length >= 4 && response[0] == 0 && response[1] == 0 && response[2] == 0 && response[3] == 0;

		public override System.Exception ToException(byte[] error)
		{
			if (error == null)
			{
				return null;
			}

			// Expects the four-byte prefix that HasError checks; with fewer than four bytes the
			// ArraySegment constructor throws.
			using var src = _factory.GetDeserializer(new ArraySegment<byte>(error, 4, error.Length - 4));
			var ex = (global::GeneratedCommon.Api.ApplicationError) src.Deserialize(typeof(global::GeneratedCommon.Api.ApplicationError));
			return ex.ToException();
		}
	}
}
