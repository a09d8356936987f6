// Something that fire can burn: resistance absorbs fire damage first.
public interface IFire
{
	float FireResistance { get; }
	float MaxFireResistance { get; }
	void DealFireDamage(float damage);
	void RenewFireResistance();
}
