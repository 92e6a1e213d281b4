using System;
using System.Diagnostics;
using Microsoft.VisualStudio.Modeling;

namespace Elremex.Sdml
{
	/// <summary>
	/// Monikerize and resolve monikers to model elements in partial serialization behavior class, 'ElremexDomainModelLanguageSerializationBehavior'.
	/// </summary>
	public class ElremexDomainModelLanguageSerializationBehaviorMonikerResolver : SimpleMonikerResolver
	{
		/// <summary>
		/// Directory to provide serializers for different domain classes.
		/// </summary>
		private DomainXmlSerializerDirectory directory;

		/// <summary>
		/// Initializes a new instance of the ElremexDomainModelLanguageSerializationBehaviorMonikerResolver class.
		/// </summary>
		/// <param name="store">The Store containing the elements resolved with this Moniker Resolver.</param>
		/// <param name="directory">Serializer directory.</param>
		public ElremexDomainModelLanguageSerializationBehaviorMonikerResolver(Store store, DomainXmlSerializerDirectory directory)
			: base(store)
		{
			// The directory is required because every monikerizing and name-calculating method
			// below uses it to find a serializer.
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			this.directory = directory;
		}

		/// <summary>
		/// Determine whether domain class can be monikerized.
		/// </summary>
		/// <param name="domainClassInfo">Domain class in question.</param>
		/// <returns>True if monikerizable, otherwise false.</returns>
		protected override bool CanBeMonikerized(DomainClassInfo domainClassInfo)
		{
			// After disposal, or when the class is not given, the answer is always "not
			// monikerizable" and no exception is thrown.
			if ((this.IsDisposed) || (directory == null) || (domainClassInfo == null))
			{
				return false;
			}

			DomainClassXmlSerializer serializer = directory.GetSerializer(domainClassInfo.Id);

			// A class is monikerizable only if its serializer exists and has a non-empty moniker
			// tag name; a class with a registered serializer but no tag name still returns false.
			return (serializer != null) && !String.IsNullOrEmpty(serializer.MonikerTagName);
		}

		/// <summary>
		/// Calculate qualified name for domain element.
		/// </summary>
		/// <param name="mel">Domain element.</param>
		/// <returns>Qualified name.</returns>
		protected override string CalculateQualifiedName(ModelElement mel)
		{
			// An empty string, not null, is returned when the resolver is disposed or the element
			// is missing, so callers always get a string.
			if ((this.IsDisposed) || (directory == null) || (mel == null))
			{
				return String.Empty;
			}

			string qualifiedName = String.Empty;
			DomainClassXmlSerializer serializer = directory.GetSerializer(mel.GetDomainClass().Id);

			// An element whose domain class has no registered serializer gets an empty qualified
			// name.
			if (serializer != null)
			{
				qualifiedName = serializer.CalculateQualifiedName(directory, mel);
			}

			return qualifiedName;
		}

		/// <summary>
		/// Called when an unresolved moniker is encountered.
		/// </summary>
		/// <param name="serializationResult">The serialization result associated with the moniker.</param>
		/// <param name="moniker">The unresolved moniker.</param>
		protected override void OnUnresolvedMoniker(SerializationResult serializationResult, Moniker moniker)
		{
			// With a null result there is nowhere to record the message, so nothing is reported.
			// Unlike the two handlers below, this method does not call the base implementation.
			if (serializationResult != null)
			{
				ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.UnresolvedMoniker(serializationResult, moniker);
			}
		}

		/// <summary>
		/// Called when a moniker is resolved to a (link) element that is a duplicate of one that has already been encountered (i.e. would go on to create a duplicate or multiple element).
		/// </summary>
		/// <param name="serializationResult">The serialization result associated with the moniker.</param>
		/// <param name="moniker">The resolved moniker.</param>
		protected override void OnMonikerResolvedToDuplicateLink(SerializationResult serializationResult, Moniker moniker)
		{
			if (serializationResult != null)
			{
				ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.MonikerResolvedToDuplicateLink(serializationResult, moniker);
			}

			// The base handler is called even when the result is null, so its own handling still
			// runs after the warning is logged.
			base.OnMonikerResolvedToDuplicateLink(serializationResult, moniker);
		}

		/// <summary>
		/// Called when an ambiguous (qualified) name is encountered.
		/// </summary>
		/// <param name="context">Framework serialization context.</param>
		/// <param name="moniker">Ambiguous moniker.</param>
		/// <param name="element1">First element matching ambiguous moniker.</param>
		/// <param name="element2">Second element matching ambiguous moniker.</param>
		protected override void OnAmbiguousMoniker(SerializationContext context, string moniker, ModelElement element1, ModelElement element2)
		{
			if (context != null)
			{
				ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.AmbiguousMoniker(context, moniker, element1, element2);
			}

			// The error is recorded first and the base handler runs after it, even when the
			// context is null.
			base.OnAmbiguousMoniker(context, moniker, element1, element2);
		}

		/// <summary>
		/// Gets the exception message used for unresolved monikers.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected override string UnresolvedMonikerExceptionMessage
		{
			// The same "CannotOpenDocument" resource text is used for every unresolved moniker,
			// whichever moniker failed to resolve.
			[DebuggerStepThrough]
			get { return ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.ResourceManager.GetString("CannotOpenDocument"); }
		}
	}
}
