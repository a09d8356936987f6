/*
 * How TransformExtension.SortChildrens orders a transform's children.
 */
public enum SortingType
{
	Union,
	ByName
}
