using System;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Xml;
using Microsoft.VisualStudio.Modeling;

namespace Elremex.Sdml
{
	/// <summary>
	/// Serialization message handling functionality in partial serialization behavior class, 'ElremexDomainModelLanguageSerializationBehavior'.
	/// </summary>
	public static class ElremexDomainModelLanguageSerializationBehaviorSerializationMessages
	{
		/// <summary>
		/// Gets the resource manager for the language that these messages are displayed in.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static ResourceManager ResourceManager
		{
			// The messages are looked up in the resource manager of the domain model, so every
			// text below must exist there as a format string whose placeholders match the
			// arguments passed.
			[DebuggerStepThrough]
			get { return global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel.SingletonResourceManager; }
		}

		/// <summary>
		/// Handles ambiguous schema errors discovered while parsing a document.
		/// </summary>
		/// <param name="serializationContext">Framework serialization context.</param>
		/// <param name="reader">The current XML reader position.</param>
		/// <param name="targetNamespace">The namespace for which the ambiguity exists.</param>
		/// <param name="schemaPath">The schema location path that is ambiguous.</param>
		public static void AmbiguousSchema(SerializationContext serializationContext, XmlReader reader, string targetNamespace, string schemaPath)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			// Both null and empty strings are rejected, and both raise ArgumentNullException
			// rather than ArgumentException.
			if (String.IsNullOrEmpty(targetNamespace))
			{
				throw new ArgumentNullException("targetNamespace");
			}
			if (String.IsNullOrEmpty(schemaPath))
			{
				throw new ArgumentNullException("schemaPath");
			}

			// The reader is cast with "as", so a reader without line information passes null and
			// the message is added without a position.
			SerializationUtilities.AddMessage(serializationContext, SerializationMessageKind.Warning, String.Format(CultureInfo.CurrentCulture, ResourceManager.GetString("AmbiguousSchema"), targetNamespace, schemaPath), reader as IXmlLineInfo);
		}

		/// <summary>
		/// Handles warning for short-form relationships encountered when expecting a full-form one.
		/// </summary>
		/// <param name="serializationContext">Framework serialization context.</param>
		/// <param name="reader">The current XML reader position.</param>
		/// <param name="relationshipType">Type of expected relationship.</param>
		public static void ExpectingFullFormRelationship(SerializationContext serializationContext, XmlReader reader, Type relationshipType)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			if (relationshipType == null)
			{
				throw new ArgumentNullException("relationshipType");
			}

			// Placeholder 0 is the name of the XML element the reader is on, and placeholder 1 is
			// the expected relationship type name.
			SerializationUtilities.AddMessage(serializationContext, SerializationMessageKind.Warning, String.Format(CultureInfo.CurrentCulture, ResourceManager.GetString("ExpectingFullFormRelationship"), reader.Name, relationshipType.Name), reader as IXmlLineInfo);
		}

		/// <summary>
		/// Handles warning for full-form relationships encountered when expecting a short-form one.
		/// </summary>
		/// <param name="serializationContext">Framework serialization context.</param>
		/// <param name="reader">The current XML reader position.</param>
		/// <param name="relationshipType">Type of expected relationship.</param>
		public static void ExpectingShortFormRelationship(SerializationContext serializationContext, XmlReader reader, Type relationshipType)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			if (relationshipType == null)
			{
				throw new ArgumentNullException("relationshipType");
			}

			// Unlike the full-form warning, only the relationship type name is passed, so this
			// format string takes a single placeholder.
			SerializationUtilities.AddMessage(serializationContext, SerializationMessageKind.Warning, String.Format(CultureInfo.CurrentCulture, ResourceManager.GetString("ExpectingShortFormRelationship"), relationshipType.Name), reader as IXmlLineInfo);
		}

		/// <summary>
		/// Handles warning for legacy property/value pairs.
		/// </summary>
		/// <param name="serializationContext">Framework serialization context.</param>
		/// <param name="reader">The current XML reader position.</param>
		/// <param name="propertyName">Property name.</param>
		/// <param name="propertyType">Property type.</param>
		/// <param name="value">The property value.</param>
		public static void IgnoredPropertyValue(SerializationContext serializationContext, XmlReader reader, string propertyName, Type propertyType, string value)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			if (propertyType == null)
			{
				throw new ArgumentNullException("propertyType");
			}
			// propertyName must be non-empty, but value may be null or empty.
			if (String.IsNullOrEmpty(propertyName))
			{
				throw new ArgumentNullException("propertyName");
			}

			// A null value is shown as the literal text "<null>", so the message can tell a
			// missing value apart from an empty one.
			if (value == null)
				value = "<null>";

			SerializationUtilities.AddMessage(serializationContext, SerializationMessageKind.Warning, String.Format(CultureInfo.CurrentCulture, ResourceManager.GetString("IgnoredPropertyValue"), value, propertyName, propertyType.Name), reader as IXmlLineInfo);
		}

		/// <summary>
		/// Handles warning for missing element ids
		/// </summary>
		/// <param name="serializationContext">Framework serialization context.</param>
		/// <param name="reader">The current XML reader position.</param>
		/// <param name="newId">The new Guid assigned to the element.</param>
		public static void MissingId(SerializationContext serializationContext, XmlReader reader, Guid newId)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}

			// The "D" format gives the Guid as 32 hex digits in hyphenated groups, for example
			// 00000000-0000-0000-0000-000000000000.
			SerializationUtilities.AddMessage(serializationContext, SerializationMessageKind.Warning, String.Format(CultureInfo.CurrentCulture, ResourceManager.GetString("MissingId"), newId.ToString("D", CultureInfo.CurrentCulture)), reader as IXmlLineInfo);
		}

		/// <summary>
		/// Handles warning for monikers that resolve to Links that have already been encountered.
		/// </summary>
		/// <param name="serializationResult">Framework serialization result.</param>
		/// <param name="moniker">Offending moniker.</param>
		public static void MonikerResolvedToDuplicateLink(SerializationResult serializationResult, Moniker moniker)
		{
			if (serializationResult == null)
			{
				throw new ArgumentNullException("serializationResult");
			}
			if (moniker == null)
			{
				throw new ArgumentNullException("moniker");
			}

			// The location, line and column come from the moniker itself, not from a reader,
			// because monikers are resolved after parsing has moved on.
			SerializationUtilities.AddMessage(serializationResult, moniker.Location, SerializationMessageKind.Warning, String.Format(CultureInfo.CurrentCulture, ResourceManager.GetString("MonikerResolvedToDuplicateLink"), moniker.MonikerName), moniker.Line, moniker.Column);
		}

		/// <summary>
		/// Handles warning for missing schemas.
		/// </summary>
		/// <param name="serializationContext">Framework serialization context.</param>
		/// <param name="reader">The current XML reader position.</param>
		/// <param name="targetNamespace">The namespace with a missing schema.</param>
		public static void NoSchema(SerializationContext serializationContext, XmlReader reader, string targetNamespace)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			if (String.IsNullOrEmpty(targetNamespace))
			{
				throw new ArgumentNullException("targetNamespace");
			}

			SerializationUtilities.AddMessage(serializationContext, SerializationMessageKind.Warning, String.Format(CultureInfo.CurrentCulture, ResourceManager.GetString("NoSchema"), targetNamespace), reader as IXmlLineInfo);
		}

		/// <summary>
		/// Handles schema validation errors discovered while parsing a document.
		/// </summary>
		/// <param name="serializationContext">Framework serialization context.</param>
		/// <param name="reader">The current XML reader position.</param>
		/// <param name="message">Validation error message.</param>
		public static void SchemaValidationError(SerializationContext serializationContext, XmlReader reader, string message)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			if (String.IsNullOrEmpty(message))
			{
				throw new ArgumentNullException("message");
			}

			// The validator's text is recorded as it is, without a resource format, and it is
			// reported as a warning rather than an error.
			SerializationUtilities.AddMessage(serializationContext, SerializationMessageKind.Warning, message, reader as IXmlLineInfo);
		}

		/// <summary>
		/// Handles warning for unexpected Xml elements.
		/// </summary>
		/// <param name="serializationContext">Framework serialization context.</param>
		/// <param name="reader">The current XML reader position.</param>
		public static void UnexpectedXmlElement(SerializationContext serializationContext, XmlReader reader)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}

			SerializationUtilities.AddMessage(serializationContext, SerializationMessageKind.Warning, String.Format(CultureInfo.CurrentCulture, ResourceManager.GetString("UnexpectedXmlElement"), reader.Name), reader as IXmlLineInfo);
		}

		/// <summary>
		/// Handles error for ambiguous model element names.
		/// </summary>
		/// <param name="serializationContext">Framework serialization context.</param>
		/// <param name="moniker">Ambiguous moniker.</param>
		/// <param name="element1">First element matching ambiguous moniker.</param>
		/// <param name="element2">Second element matching ambiguous moniker.</param>
		public static void AmbiguousMoniker(SerializationContext serializationContext, string moniker, ModelElement element1, ModelElement element2)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (moniker == null)
			{
				throw new ArgumentNullException("moniker");
			}
			if (element1 == null)
			{
				throw new ArgumentNullException("element1");
			}
			if (element2 == null)
			{
				throw new ArgumentNullException("element2");
			}

			// No position is passed, so this error has no line information. Both elements are
			// named so the user can tell which two share the name.
			SerializationUtilities.AddMessage(serializationContext, SerializationMessageKind.Error, String.Format(CultureInfo.CurrentCulture, ResourceManager.GetString("AmbiguousMoniker"), moniker, SerializationUtilities.GetElementName(element1), SerializationUtilities.GetElementName(element2)), null);
		}

		/// <summary>
		/// Handles error when unable to monikerize an element.
		/// </summary>
		/// <param name="serializationContext">Framework serialization context.</param>
		/// <param name="domainClassName">Qualified name of the element that could not be monikerized.</param>
		public static void CannotMonikerizeElement(SerializationContext serializationContext, string domainClassName)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (String.IsNullOrEmpty(domainClassName))
			{
				throw new ArgumentNullException("domainClassName");
			}

			// The message goes straight to the result with no file, line 0 and column 0, because
			// this happens during saving when no reader exists.
			SerializationUtilities.AddMessage(serializationContext.Result, null, SerializationMessageKind.Error, String.Format(CultureInfo.CurrentCulture, ResourceManager.GetString("CannotMonikerizeElement"), domainClassName), 0, 0);
		}

		/// <summary>
		/// Handles error for dangling relationship links.
		/// </summary>
		/// <param name="serializationContext">Framework serialization context.</param>
		/// <param name="reader">The current XML reader position.</param>
		/// <param name="relationshipType">Type of dangling relationship..</param>
		public static void DanglingRelationship(SerializationContext serializationContext, XmlReader reader, string relationshipType)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			if (String.IsNullOrEmpty(relationshipType))
			{
				throw new ArgumentNullException("relationshipType");
			}

			// relationshipType here is a string, not a Type, so the caller decides which name
			// appears in the message.
			SerializationUtilities.AddMessage(serializationContext, SerializationMessageKind.Error, String.Format(CultureInfo.CurrentCulture, ResourceManager.GetString("DanglingRelationship"), relationshipType), reader as IXmlLineInfo);
		}

		/// <summary>
		/// Handles error for invalid property values
		/// </summary>
		/// <param name="serializationContext">Framework serialization context.</param>
		/// <param name="reader">The current XML reader position.</param>
		/// <param name="propertyName">Property name.</param>
		/// <param name="propertyType">Property type.</param>
		/// <param name="value">The serialized property value.</param>
		public static void InvalidPropertyValue(SerializationContext serializationContext, XmlReader reader, string propertyName, Type propertyType, string value)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			if (propertyType == null)
			{
				throw new ArgumentNullException("propertyType");
			}
			if (String.IsNullOrEmpty(propertyName))
			{
				throw new ArgumentNullException("propertyName");
			}

			// As in IgnoredPropertyValue, a null value is shown as "<null>". The difference is
			// that this is reported as an error rather than a warning.
			if (value == null)
				value = "<null>";

			SerializationUtilities.AddMessage(serializationContext, SerializationMessageKind.Error, String.Format(CultureInfo.CurrentCulture, ResourceManager.GetString("InvalidPropertyValue"), value, propertyName, propertyType.Name), reader as IXmlLineInfo);
		}

		/// <summary>
		/// Handles error for missing or empty monikers.
		/// </summary>
		/// <param name="serializationContext">Framework serialization context.</param>
		/// <param name="reader">The current XML reader position.</param>
		/// <param name="monikerAttributeName">The missing or empty moniker attribute name.</param>
		public static void MissingMoniker(SerializationContext serializationContext, XmlReader reader, string monikerAttributeName)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			if (String.IsNullOrEmpty(monikerAttributeName))
			{
				throw new ArgumentNullException("monikerAttributeName");
			}

			SerializationUtilities.AddMessage(serializationContext, SerializationMessageKind.Error, String.Format(CultureInfo.CurrentCulture, ResourceManager.GetString("MissingMoniker"), monikerAttributeName), reader as IXmlLineInfo);
		}

		/// <summary>
		/// Handles error for monikers that could not be resolved.
		/// </summary>
		/// <param name="serializationResult">Framework serialization result.</param>
		/// <param name="moniker">The moniker that could not be resolved.</param>
		public static void UnresolvedMoniker(SerializationResult serializationResult, Moniker moniker)
		{
			if (serializationResult == null)
			{
				throw new ArgumentNullException("serializationResult");
			}
			if (moniker == null)
			{
				throw new ArgumentNullException("moniker");
			}

			// This uses the same moniker-based position as the duplicate-link warning, but is
			// reported as an error.
			SerializationUtilities.AddMessage(serializationResult, moniker.Location, SerializationMessageKind.Error, String.Format(CultureInfo.CurrentCulture, ResourceManager.GetString("UnresolvedMoniker"), moniker.MonikerName), moniker.Line, moniker.Column);
		}

		/// <summary>
		/// Handles error for mismatched versions.
		/// </summary>
		/// <param name="serializationContext">Framework serialization context.</param>
		/// <param name="reader">The current XML reader position.</param>
		/// <param name="expectedVersion">Expected file version.</param>
		/// <param name="actualVersion">Actual file version.</param>
		public static void VersionMismatch(SerializationContext serializationContext, XmlReader reader, Version expectedVersion, Version actualVersion)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			if (expectedVersion == null)
			{
				throw new ArgumentNullException("expectedVersion");
			}
			if (actualVersion == null)
			{
				throw new ArgumentNullException("actualVersion");
			}

			// ToString(4) needs all four version components to be defined, or it throws
			// ArgumentException. Note that the actual version is placeholder 0 and the expected
			// version is placeholder 1.
			SerializationUtilities.AddMessage(serializationContext, SerializationMessageKind.Error, String.Format(CultureInfo.CurrentCulture, ResourceManager.GetString("VersionMismatch"), actualVersion.ToString(4), expectedVersion.ToString(4)), reader as IXmlLineInfo);
		}
	}
}
