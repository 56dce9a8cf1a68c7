/// <summary>
/// Declares one method through which an implementer receives integer damage.
/// </summary>
public interface IHandleDefeat {
	void TakeDamage(int damage);
}
