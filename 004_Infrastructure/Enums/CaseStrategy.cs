/*
 * Chooses property-name casing: CamelCase makes Serialization camel-case names, while PascalCase
 * keeps them.
 */
namespace Infrastructure.Enums
{
    public enum CaseStrategy
    {
        PascalCase,
        CamelCase
    }
}
