/*
 * Reads annotation attributes back through reflection to check they keep the values given where
 * they are applied.
 */
using System;
using System.Linq;
using Garranix.Classes;
using JetBrains.Annotations;
using Xunit;

namespace Garranix.Tests
{
	public class AnnotationsTests
	{
		[Fact]
		public void AnnotationsCanBeAppliedAndRead()
		{
			// Only the first TheLog method found with the attribute is checked.
			StringFormatMethodAttribute format = typeof(TheLog).GetMethods()
				.SelectMany(m => m.GetCustomAttributes(typeof(StringFormatMethodAttribute), false))
				.Cast<StringFormatMethodAttribute>().First();
			Assert.Equal("sMessage", format.FormatParameterName);

			// BaseTypeRequiredAttribute carries itself, naming Attribute as the required base
			// type.
			BaseTypeRequiredAttribute required = (BaseTypeRequiredAttribute) Attribute.GetCustomAttribute(typeof(BaseTypeRequiredAttribute), typeof(BaseTypeRequiredAttribute));
			Assert.Equal(typeof(Attribute), required.BaseType);
		}
	}
}
